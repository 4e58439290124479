using UnityEngine;

public class ScoreButtonHandler : ButtonHandler
{
	public bool isEnabled { get; private set; }

	public void OnEnter()
	{
		isEnabled = true;
		tk2dTextMesh scoreLabel = transform.Find("ScoreLabel").GetComponent<tk2dTextMesh>();
		scoreLabel.text = LevelController.Instance.scoreThisRound.ToString();
		scoreLabel.Commit();
		// 2: the level's previous high score was beaten (1: its first score)
		bool isNewHighScore = PlayerProfile.Instance.IsNewHighScoreAndReset() == 2;
		transform.Find("NewHighScoreLabel").gameObject.SetActive(isNewHighScore);
	}

	public override void OnButtonPressed(Button button)
	{
		switch (button.name)
		{
		case "NextLevelButton":
			isEnabled = false;
			Ingame.Instance.ProceedToNextLevel();
			break;
		case "EditButton":
			isEnabled = false;
			Ingame.Instance.SetEditState();
			break;
		default:
			Debug.LogError(name + ":ButtonHandler: Unhandled button press '" + button.name + "'");
			break;
		}
	}

	public override void OnButtonEntered(Button button) {}
	public override void OnButtonExited(Button button) {}
}

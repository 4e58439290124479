using ProtoBuf;

[ProtoContract(SkipConstructor = true)]
public class PersistentProfile
{
	private const int CURRENT_SAVEGAME_VERSION = 4;
	private const int NUMBER_OF_RANKS = 4; // BadgeManager.GetRankCount()

	[ProtoMember(1)]
	public int saveGameVersion;
	[ProtoMember(2)]
	public ProtectedInt ingameCredits;
	[ProtoMember(3)]
	public int cheatedBadges;
	[ProtoMember(4)]
	public bool hasShownAllBadgesAccomplishedMessage;
	[ProtoMember(5)]
	public bool[] hasShownRankAccomplishedMessage;
	[ProtoMember(6)]
	public bool wasDoubleTapReminderTutorialDisplayed;
	[ProtoMember(7)]
	public bool hasPassedOverviewTutorial;
	[ProtoMember(8)]
	public LevelProfile[] levelProfiles;

	public PersistentProfile()
	{
		_Allocate();
	}

	// protobuf-net skips the constructor (it would append to pre-allocated arrays): allocate what an old save lacks
	[ProtoAfterDeserialization]
	private void _Allocate()
	{
		if (ingameCredits == null)
		{
			ingameCredits = new ProtectedInt();
		}
		if (hasShownRankAccomplishedMessage == null)
		{
			hasShownRankAccomplishedMessage = new bool[NUMBER_OF_RANKS];
		}
	}

	// PlayerProfile logs the profile when isDebugLogging
	public override string ToString()
	{
		int credits;
		ingameCredits.Get(out credits);
		return "saveGameVersion " + saveGameVersion + ", ingameCredits " + credits + ", cheatedBadges " + cheatedBadges + ", levels " + levelProfiles.Length;
	}

	public void Initialize(int numberOfRegions, int numberOfLevelsPerRegion)
	{
		saveGameVersion = CURRENT_SAVEGAME_VERSION;
		levelProfiles = new LevelProfile[numberOfRegions * numberOfLevelsPerRegion];
		for (int i = 0; i < levelProfiles.Length; i++)
		{
			levelProfiles[i] = new LevelProfile();
		}
	}
}

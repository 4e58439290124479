using System.IO;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartShowsTheStartMenuAndQuitSavesTheProfile()
	{
		Assert.Equal("StartMenu", Scene);
		Assert.Contains("VersionLabel text=\"1.2.1\"", Dump());
		Assert.Contains("PlayButton", Dump());
		Assert.True(Logged("Device: "));
		Assert.True(Logged("BC Playground Application Version: 1.2.1 FREE"));
		Assert.True(Logged("Loading first scene 'StartMenu'"));
		Assert.True(Logged("AudioController: play music Menu_Music"));
		File.Delete(Path.Combine(dataDir, "Profile.dat"));
		Run("quit");
		Assert.True(File.Exists(Path.Combine(dataDir, "Profile.dat")));
	}
}

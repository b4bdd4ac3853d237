using Xunit;

public class PlayerTests
{
	[Fact]
	public void StartOpensThePatchSendsTheDefaultsAndShowsThePlayer()
	{
		string output = App.Start();

		Assert.Contains("pd: init\npd: open pd/FartSynth.pd\npd: resetToggle bang\npd: tootOn bang\npd: gassyToggle2 bang\npd: lowEndToggle2 bang\npd: squeekToggle2 bang\npd: fartWobble 0\npd: lowEndLength 500\npd: squeekPitch 250\n", output);
		Assert.Equal("Player", App.Text("titleText"));
		Assert.Equal("Open Fart Library", App.Text("toggleText"));
		Assert.Equal("Random Mode: On", App.Text("randomIndicatorText"));
		Assert.Equal("Random Mode: On", App.Text("randomIndicatorText2"));
		Assert.Contains(App.Text("fartCountText").Substring(1), App.Get<RandomWords>("RandomWords").fartNouns);
		Assert.StartsWith("0 ", App.Text("fartCountText"));
	}
}

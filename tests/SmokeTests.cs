using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void IntroLeadsHome ()
	{
		string output = Start ("BeforeScene", "wait 6", "show");
		Assert.Contains ("scene: HomeScene", output);
	}
}

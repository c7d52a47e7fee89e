using DefineEnum;
using DormeBex;
using Xunit;
using Xunit.Abstractions;

public class ArtifactsTests
{
	readonly ITestOutputHelper log;
	public ArtifactsTests(ITestOutputHelper log) { this.log = log; }

	[Fact]
	public void Probe()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.ClosePopup", "wait 2", "tap GameMain.ClickArtifact", "wait 1", "tap ArtifactPopup.ClickGambleFree", "wait 1");
		GamblePopup gp = Game.Find<GamblePopup>();
		log.WriteLine("gp " + (gp != null) + " " + PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup).gameObject.activeInHierarchy);
		System.Func<string,object> f = n => typeof(GamblePopup).GetField(n, System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).GetValue(gp);
		log.WriteLine("end " + f("OpenCelomonyEndFlag") + " t " + UnityEngine.Time.realtimeSinceStartup);
		Game.Run("tap GamblePopup.ClickOpenTouch");
		log.WriteLine("open " + f("OpenFlag") + " " + f("OpenTime"));
		log.WriteLine(Game.Run("wait 1", "show"));
		log.WriteLine("open " + f("OpenFlag") + " " + f("OpenCompleteFlag") + " " + gp.mNameLabel.gameObject.activeInHierarchy + " '" + gp.mNameLabel.text+"' " + UnityEngine.Time.realtimeSinceStartup);
	}
}

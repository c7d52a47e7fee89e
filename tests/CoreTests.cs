// The game's own base types: obscured values, the object pool, the server clock.
using DormeBex;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks three base pieces on their own: obscured values keep what was written, the toast pool
/// reuses fixed objects, and the server clock advances with game time.
/// </summary>
public class CoreTests
{
	[Fact]
	public void ObscuredValuesSurviveAWriteAndARead()
	{
		// The start value is beyond the 32-bit range, so the read-modify-write has to keep all 64
		// bits: 123456789012 + 1 gives 123456789013.
		HDModel.SecValueInt64 gold = new HDModel.SecValueInt64();
		gold.Value = 123456789012;
		gold.Value += 1;
		Assert.Equal(123456789013, gold.Value);
		HDModel.SecValueFloat rate = new HDModel.SecValueFloat();
		rate.Value = 0.25f;
		Assert.Equal(0.25f, rate.Value);
	}

	[Fact]
	public void ThePoolHandsOutFreeObjectsAndTakesThemBack()
	{
		Game.EnterGame();
		// Storage is read once before the toasts are created, so the count below only works if
		// both toasts come from these same pooled objects.
		ToastPopup[] toasts = PopupManager.instance.ToastPopups.Storage;
		Assert.All(toasts, t => Assert.False(t.gameObject.activeSelf));
		PopupManager.instance.CreateToast("one");
		PopupManager.instance.CreateToast("two");
		Assert.Equal(2, System.Array.FindAll(toasts, t => t.gameObject.activeSelf).Length);
		Game.Run("wait 10");
		Assert.All(toasts, t => Assert.False(t.gameObject.activeSelf));
	}

	[Fact]
	public void TheServerClockRunsOn()
	{
		Game.Start();
		Game.Run("wait 3");
		Assert.True(HDTime.IsLoaded());
		System.DateTime before = HDTime.Time;
		Game.Run("wait 60");
		// Sixty seconds of game time should move the clock by sixty seconds, with a tenth of a
		// second of slack on either side for the last tick.
		Assert.InRange((HDTime.Time - before).TotalSeconds, 59.9, 60.1);
	}
}

using Xunit;

public class DelayTimerActionTests {
	[Fact]
	public void RunsItsActionOnceAfterTheDelay() {
		int runs = 0;
		DelayTimerAction timer = new DelayTimerAction(0.5f);
		timer.RunAction(() => runs++);
		timer.UpdateDelayTimer(0.3f);
		Assert.Equal(0, runs);
		timer.UpdateDelayTimer(0.3f);
		timer.UpdateDelayTimer(1.0f);
		Assert.Equal(1, runs);
	}

	[Fact]
	public void ANewActionReplacesThePendingOne() {
		string ran = string.Empty;
		DelayTimerAction timer = new DelayTimerAction();
		timer.RunActionWithDelay(() => ran += "first", 1.0f);
		timer.UpdateDelayTimer(0.4f);
		timer.RunActionWithDelay(() => ran += "second", 0.5f);
		timer.UpdateDelayTimer(0.2f);
		Assert.Equal("second", ran);
	}
}

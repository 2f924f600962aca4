/*
 * A one-shot delayed callback. The owner feeds elapsed time into UpdateDelayTimer, and the stored
 * action runs once enough time has built up.
 */
using System;

public class DelayTimerAction {

	Action delayAction;
	bool delayTimerOn = false;
	float delaySecs;
	float timerSecs = 0;

	public DelayTimerAction() {
	}

	public DelayTimerAction(float delaySeconds) {
		delaySecs = delaySeconds;
	}

	public void UpdateDelayTimer(float deltaTime) {
		if (delayTimerOn) {
			timerSecs = timerSecs + deltaTime;
			// The timer is switched off before the action is called, so the action can schedule
			// itself again without being cancelled.
			if (timerSecs >= delaySecs) {
				delayTimerOn = false;
				timerSecs = 0;
				delayAction();
			}
		}
	}

	public void RunAction(Action action) {
		// Uses the delay already stored. With the parameterless constructor this is zero, so the
		// action fires on the next update.
		RunActionWithDelay(action, delaySecs);
	}

	public void RunActionWithDelay(Action action, float delaySeconds) {
		delayAction = action;
		// timerSecs is not cleared here, so time already built up toward a pending action counts
		// toward the new one.
		delaySecs = delaySeconds;
		delayTimerOn = true;
	}
}

/*
 * A timer driven by frame time. check returns true on the first call after an interval of
 * accumulated time has passed, then sets the next deadline one interval later.
 */
using UnityEngine;

public class IntervalCheck {
	private float interval;
	private float t;
	private float prevTime;
	private float nextTime;

	public IntervalCheck(float interval) {
		this.interval = interval;
		this.reset();
	}

	public bool check () {
		bool toogle = false;

		// prevTime of -1 marks a new or reset timer, so the first call adds no time. With interval
		// 2, calls at 0, 1.5 and 2.1 seconds return false, false and true.
		if (this.prevTime != -1) {
			this.t += Time.time - this.prevTime;
		}

		if (this.t >= this.nextTime) {
			toogle = true;
			this.nextTime = this.t + this.interval;
		}

		this.prevTime = Time.time;

		return toogle;
	}

	public void reset() {
		this.t = 0;
		this.prevTime = -1;
		this.nextTime = this.interval;
	}
}

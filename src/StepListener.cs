/*
 * Declares one callback that receives an InitStep to act on.
 */
using UnityEngine;

public interface StepListener {
	void DoStep(InitStep init);
}

/*
 * Declares one callback, taking no arguments, for the browser closing.
 */
using UnityEngine;

public interface InAppBrowserListener {
	void OnBroswerClosed();
}

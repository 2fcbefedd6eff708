/*
 * Declares a single callback that hands a string value back.
 */
namespace FENSANOR.Lib {
	public interface Listener {
		void OnReturn(string value);
	}
}

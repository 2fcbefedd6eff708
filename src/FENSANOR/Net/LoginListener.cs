/*
 * Login callbacks: success with user and token, failure, locked, cancel, forgotten user.
 */
using UnityEngine;

namespace FENSANOR.Net {
	public interface LoginListener {
		void OnLoginSuccess(string user, string token);
		void OnLoginFail();
		void OnLocked(int min, int sec);
		void OnLoginCancel();
		void OnForgetUser();
	}
}

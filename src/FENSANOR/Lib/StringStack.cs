/*
 * Builds a string of values each followed by a semicolon and reads them back through a
 * forward-only index, so reads come out in the order of the adds.
 */
using UnityEngine;

namespace FENSANOR.Lib {
	public class StringStack {
		public string stack = "";
		int index = 0;

		public StringStack() {
			stack = "";
			index = 0;
		}

		public StringStack(string value) {
			stack = value;
			index = 0;
		}

		public StringStack(params string[] values) {
			for (int i = 0; i < values.Length; i++) {
				stack += values[i] + ";";
			}
		}

		public string GetStack() {
			return stack;
		}

		public void AddString(string value) {
			stack = stack + value + ";";
		}
		
		public void AddString(params string[] values) {
			for (int i = 0; i < values.Length; i++) {
				stack += values[i] + ";";
			}
		}
		
		public void AddInt(int value) {
			stack = stack + value.ToString() + ";";
		}
		
		/// <summary>
		/// Numbers are written with ToString and read with Parse, both in the current culture.
		/// </summary>
		public void AddFloat(float value) {
			stack = stack + value.ToString() + ";";
		}

		/// <summary>
		/// Collects characters up to the next semicolon, consumes it and trims the result,
		/// returning null at the end; for "3; 4.5;" calls give "3", "4.5", then null.
		/// </summary>
		public string NextString() {
			if (index == stack.Length) {
				return null;
			}
			
			string rv = "";
			for (int i = index; i < stack.Length; i++) {
				char b = stack[index];
				index++;
				if (b == ';') {
					break;
				}
				rv += b.ToString();
			}
			
			if (rv == null) {
				return null;
			}
			if (rv.Length <= 0) {
				return "";
			}
			return rv.Trim();
		}

		/// <summary>
		/// Counts semicolons, but a non-empty stack with none counts as one value.
		/// </summary>
		public int Count() {
			int rv = 0;
			for (int i = 0; i < stack.Length; i++) {
				if (stack[i] == ';') {
					rv++;
				}
			}
			if (rv == 0 && stack.Length > 0) {
				rv = 1;
			}
			return rv;
		}

		public int NextInt() {
			string rv = NextString();
			if (rv.Length == 0) {
				return 0;
			}
			return int.Parse(rv);
		}

		public float NextFloat() {
			string rv = NextString();
			if (rv.Length == 0) {
				return 0;
			}
			return float.Parse(rv);
		}
		
		/// <summary>
		/// Reads raw characters, semicolons included, stopping early at the end.
		/// </summary>
		public string NextChars(int count) {
			string rv = "";
			for (int i = 0; i < count; i++) {
				if (index >= stack.Length) {
					break;
				}
				char b = stack[index];
				rv += b.ToString();
				index++;
			}
			return rv;
		}
		
		public string NextToEnd() {
			string rv = "";
			for (int i = index; i < stack.Length; i++) {
				char b = stack[i];
				rv += b.ToString();
				index++;
			}
			return rv;
		}
	}
}

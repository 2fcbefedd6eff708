/*
 * Polls up to four joysticks each frame through Unity's named input buttons and axes, keeps each
 * pad's press, hold and release state, and pushes down, hold and up events to one registered
 * listener. Awake publishes the instance that every static query uses, Start allocates each pad's
 * state and rewrites the shared Button and Axis index tables for the chosen platform, and Update
 * then refreshes the pads switched on in updateGamePad. Queries read that stored state, map
 * platform-neutral ButtonEnum names to raw indices and treat stick directions past a threshold as
 * buttons, while press and release queries latch flags so each press or release is reported once.
 */
using UnityEngine;

namespace FENSANOR.Lib {
	/// <summary>
	/// gid is the zero-based pad index and buttonID a raw slot index, 32 to 35 for the D-pad or
	/// Button.LTRIGGER/RTRIGGER for triggers; OnButtonHold fires on each frame after the first of a
	/// press with the seconds held so far, and OnButtonUp fires once per release.
	/// </summary>
	public interface GamePadListener {
		void OnButtonDown(int gid, int buttonID);
		void OnButtonHold(int gid, int buttonID, float time);
		void OnButtonUp(int gid, int buttonID);
	}

	/// <summary>
	/// These numbers are not input slots; EnumToButton turns them into the current platform's
	/// Button index, e.g. BUTTON_UP (1) becomes slot 4 under XBOX360.
	/// </summary>
	public enum ButtonEnum {
		NONE = -1,
		BUTTON_DOWN = 0, 
		BUTTON_UP = 1, 
		BUTTON_LEFT = 2, 
		BUTTON_RIGHT = 3,
		L1 = 4,
		R1 = 5,
		SELECT = 6,
		START = 7,
		LCLICK = 8,
		RCLICK = 9,

		LSTICK_UP = 10,
		LSTICK_DOWN = 11,
		LSTICK_LEFT = 12,
		LSTICK_RIGHT = 13,

		RSTICK_UP = 14,
		RSTICK_DOWN = 15,
		RSTICK_LEFT = 16,
		RSTICK_RIGHT = 17,

		LTRIGGER = 18,
		RTRIGGER = 19,

		DPAD_UP = 32,
		DPAD_DOWN = 33,
		DPAD_LEFT = 34,
		DPAD_RIGHT = 35
	}

	public class GamePadManager : MonoBehaviour {
		
		/// <summary>
		/// Set in Awake and read by every static method, so none of them may run before a manager
		/// has woken.
		/// </summary>
		public static GamePadManager instance = null;

		/// <summary>
		/// Slots per pad and the number of "button N" inputs polled each frame; a Button index must
		/// stay below it to have state.
		/// </summary>
		int buttonCount = 16;

		/// <summary>
		/// Size of statAxis and the number of "axis N" inputs read per pad, so every Axis index
		/// must stay below it.
		/// </summary>
		int axisCount = 16;

		/// <summary>
		/// D-pad direction i is reported as 32 + i, matching Button.DPAD_UP to DPAD_RIGHT; e.g.
		/// left (i = 2) is sent as 34.
		/// </summary>
		int dpad_base_id = 32;

		/// <summary>
		/// Flags by zero-based pad index; Update reads four entries, and the length also bounds
		/// Valid. Only pad 0 is polled by default.
		/// </summary>
		[Header("GamePad Update")]
		public bool[] updateGamePad = new bool[]{true, false, false, false};

		/// <summary>
		/// With the defaults, pad 0's button 3 is read as "joystick 1 button 3"; these names go to
		/// Input.GetButton and Input.GetAxis, so they must exist in the project's input settings.
		/// </summary>
		[Header("Input Prefix")]
		public string prefixInput = "joystick ";
		public string prefixButton = " button ";
		public string prefixAxis = " axis ";

		/// <summary>
		/// Chooses both the index remap in Start and which Y axes GetAxis inverts.
		/// </summary>
		[Header("Platform Setting")]
		public Platform platform;

		/// <summary>
		/// Stick deflection counts as a direction in GetButton only when it strictly exceeds these.
		/// </summary>
		[Header("Axis Thresh")]
		public float hThresh;
		public float vThresh;

		void Awake () {
			instance = this;
		}

		/// <summary>
		/// One listener at a time; SetListener replaces it, and while it is null no events fire.
		/// </summary>
		GamePadListener listener = null;

		/// <summary>
		/// Each pad's arrays stay null until Start fills them, so polling and queries need Start to
		/// have run.
		/// </summary>
		public GamePadStat[] gamepad = new GamePadStat[]{ new GamePadStat(), new GamePadStat(), new GamePadStat(), new GamePadStat() };

		public enum Platform {
			XBOX360,
			ODIN
		}

		/// <summary>
		/// Static slot indices shared by all callers and overwritten in Start for the platform, so
		/// conversions done before Start see the defaults. Stick directions and the D-pad values
		/// are never remapped.
		/// </summary>
		public static class Button {
			public static int NONE = -1;
			public static int BUTTON_DOWN = 0;
			public static int BUTTON_UP = 3;
			public static int BUTTON_LEFT = 2;
			public static int BUTTON_RIGHT = 1;
			public static int L1 = 4;
			public static int R1 = 5;
			public static int SELECT = 6;
			public static int START = 7;
			public static int LCLICK = 8;
			public static int RCLICK = 9;

			public static int LSTICK_UP = 10;
			public static int LSTICK_DOWN = 11;
			public static int LSTICK_LEFT = 12;
			public static int LSTICK_RIGHT = 13;
			
			public static int RSTICK_UP = 14;
			public static int RSTICK_DOWN = 15;
			public static int RSTICK_LEFT = 16;
			public static int RSTICK_RIGHT = 17;
			
			public static int LTRIGGER = 18;
			public static int RTRIGGER = 19;

			public static int DPAD_UP = 32;
			public static int DPAD_DOWN = 33;
			public static int DPAD_LEFT = 34;
			public static int DPAD_RIGHT = 35;
		}
		
		public static class Axis {
			public static int NONE = -1;
			public static int LSTICKX = 0;
			public static int LSTICKY = 1;
			public static int RSTICKX = 3;
			public static int RSTICKY = 4;
			public static int DPADX = 5;
			public static int DPADY = 6;
			public static int LTRIGGER = 8;
			public static int RTRIGGER = 9;
		}
		
		/// <summary>
		/// The triggers get their own state beside their raw button slots, and dpad is indexed up,
		/// down, left, right.
		/// </summary>
		public class GamePadStat {
			public ButtonStatus[] statButton;
			public AxisStatus[] statAxis;
			public ButtonStatus statLTrigger;
			public ButtonStatus statRTrigger;
			public ButtonStatus[] dpad;
		}

		void Start () {
			for (int g = 0; g < 4; g++) {
				gamepad[g].statButton = new ButtonStatus[buttonCount];
				for (int b = 0; b < gamepad[g].statButton.Length; b++) {
					gamepad[g].statButton[b] = new ButtonStatus();
				}
				gamepad[g].statLTrigger = new ButtonStatus();
				gamepad[g].statRTrigger = new ButtonStatus();

				gamepad[g].dpad = new ButtonStatus[4];
				for (int b = 0; b < 4; b++) {
					gamepad[g].dpad[b] = new ButtonStatus();
				}
				
				gamepad[g].statAxis = new AxisStatus[axisCount];
				for (int b = 0; b < gamepad[g].statAxis.Length; b++) {
					gamepad[g].statAxis[b] = new AxisStatus();
				}
			}

			switch (platform) {
				case Platform.XBOX360: {
					Button.BUTTON_DOWN = 0;
					Button.BUTTON_UP = 4;
					Button.BUTTON_LEFT = 3;
					Button.BUTTON_RIGHT = 1;
					Button.L1 = 6;
					Button.R1 = 7;
					Button.SELECT = 10;
					Button.START = 11;
					Button.LCLICK = 13;
					Button.RCLICK = 14;
					Button.LTRIGGER = 8;
					Button.RTRIGGER = 9;
					
					Axis.LSTICKX = 0;
					Axis.LSTICKY = 1;
					Axis.RSTICKX = 2;
					Axis.RSTICKY = 3;
					Axis.DPADX = 4;
					Axis.DPADY = 5;
					Axis.LTRIGGER = 8;
					Axis.RTRIGGER = 9;
					}
					break;
				case Platform.ODIN: {
					Button.BUTTON_DOWN = 1;
					Button.BUTTON_UP = 2;
					Button.BUTTON_LEFT = 3;
					Button.BUTTON_RIGHT = 0;
					Button.L1 = 4;
					Button.R1 = 5;
					Button.SELECT = 11;
					Button.START = 10;
					Button.LCLICK = 8;
					Button.RCLICK = 9;
					
					Axis.LSTICKX = 0;
					Axis.LSTICKY = 1;
					Axis.RSTICKX = 2;
					Axis.RSTICKY = 3;
					Axis.DPADX = 4;
					Axis.DPADY = 5;
					Axis.LTRIGGER = 12;
					Axis.RTRIGGER = 11;
					}
					break;
			}
		}
		
		void Update() {
			for (int g = 0; g < 4; g++) {
				if (updateGamePad[g]) {
					UpdateGamePad(g);
				}
			}
		}
		
		/// <summary>
		/// Each input moves through the same steps: the first pressed frame sets down and resets
		/// time to 0, later frames set holding and add Time.deltaTime, and release clears down,
		/// initDown and holding and sets up. At 60 frames per second time reads 0, then about
		/// 0.017, then about 0.033.
		/// </summary>
		void UpdateGamePad(int id) {
			for (int i = 0; i < buttonCount; i++) {
				if (Input.GetButton(prefixInput + (id + 1).ToString() + prefixButton + i.ToString())) {
					if (!gamepad[id].statButton[i].down) {
						gamepad[id].statButton[i].up = false;
						gamepad[id].statButton[i].down  = true;
						gamepad[id].statButton[i].time = 0;
						// The raw trigger slots fire no events here, because the trigger calls
						// below report them under the same ids from their own state.
						if (listener != null && i != Button.LTRIGGER && i != Button.RTRIGGER) {
							listener.OnButtonDown(id, i);
						}
					} else {
						gamepad[id].statButton[i].holding = true;
						gamepad[id].statButton[i].time += Time.deltaTime;
						if (listener != null && i != Button.LTRIGGER && i != Button.RTRIGGER) {
							listener.OnButtonHold(id, i, gamepad[id].statButton[i].time);
						}
					}
				} else {
					// Only a button that was down is released, so OnButtonUp fires once per
					// release and GetButtonUp's clearing of up does not release it again.
					if (gamepad[id].statButton[i].down) {
						gamepad[id].statButton[i].down = false;
						gamepad[id].statButton[i].initDown = false;
						gamepad[id].statButton[i].holding = false;
						gamepad[id].statButton[i].up  = true;
						if (listener != null && i != Button.LTRIGGER && i != Button.RTRIGGER) {
							listener.OnButtonUp(id, i);
						}
					}
				}
			}

			// Passing true updates the trigger state and fires listener events; queries pass false
			// and only latch the press.
			GetLTriggerDown(id, true);
			GetRTriggerDown(id, true);
			
			for (int i = 0; i < axisCount; i++) {
				gamepad[id].statAxis[i].value = Input.GetAxis(prefixInput + (id + 1).ToString() + prefixAxis + i.ToString());
			}

			// D-pad directions are derived from the D-pad axes in the order up, down, left, right,
			// then run the same press, hold and release steps.
			for (int i = 0; i < 4; i++) {
				bool onDown = false;
				switch (i) {
					case 0: {
						       // GetAxis inverts DPADY under ODIN only, so up means a raw negative
						       // reading on ODIN and a raw positive one on XBOX360.
						       onDown = (GetAxis(id, Axis.DPADY) > 0);
					       }
					       break;
					case 1: {
						       onDown = (GetAxis(id, Axis.DPADY) < 0);
					       }
					       break;
					case 2: {
						       // X is read straight from Input, but no platform inverts DPADX, so
						       // left is below zero either way.
						       onDown = (Input.GetAxis(prefixInput + (id + 1).ToString() + prefixAxis + Axis.DPADX.ToString()) < 0);
					       }
					       break;
					case 3: {
						       onDown = (Input.GetAxis(prefixInput + (id + 1).ToString() + prefixAxis + Axis.DPADX.ToString()) > 0);
					       }
					       break;
				}

				if (onDown) {
					if (!gamepad[id].dpad[i].down) {
						gamepad[id].dpad[i].up = false;
						gamepad[id].dpad[i].down  = true;
						gamepad[id].dpad[i].time = 0;
						if (listener != null) {
							listener.OnButtonDown(id, dpad_base_id + i);
						}
					} else {
						gamepad[id].dpad[i].holding = true;
						gamepad[id].dpad[i].time += Time.deltaTime;
						if (listener != null) {
							listener.OnButtonHold(id, dpad_base_id + i, gamepad[id].dpad[i].time);
						}
					}
				} else if (gamepad[id].dpad[i].down) {
					gamepad[id].dpad[i].down = false;
					gamepad[id].dpad[i].initDown = false;
					gamepad[id].dpad[i].holding = false;
					gamepad[id].dpad[i].up  = true;
					if (listener != null) {
						listener.OnButtonUp(id, dpad_base_id + i);
					}
				}
			}
		}

		public static void SetListener(GamePadListener l) {
			instance.listener = l;
		}

		/// <summary>
		/// Only bounds gid by updateGamePad's length; a pad whose flag is off still passes and
		/// returns its last stored state.
		/// </summary>
		public static bool Valid(int gid) {
			if (instance.updateGamePad.Length == 0) {
				return false;
			}
			return gid < instance.updateGamePad.Length;
		}

		/// <summary>
		/// Resolves through the current Button fields, so the result follows the platform remap;
		/// stick directions and NONE give -1.
		/// </summary>
		public static int EnumToButton(ButtonEnum bid) {
			switch (bid) {
				case ButtonEnum.START: return Button.START; 
				case ButtonEnum.SELECT: return Button.SELECT;
				case ButtonEnum.BUTTON_UP: return Button.BUTTON_UP;
				case ButtonEnum.DPAD_RIGHT: return Button.DPAD_RIGHT;
				case ButtonEnum.DPAD_LEFT: return Button.DPAD_LEFT;
				case ButtonEnum.DPAD_DOWN: return Button.DPAD_DOWN;
				case ButtonEnum.DPAD_UP: return Button.DPAD_UP;
				case ButtonEnum.RCLICK: return Button.RCLICK;
				case ButtonEnum.LCLICK: return Button.LCLICK;
				case ButtonEnum.R1: return Button.R1;
				case ButtonEnum.L1: return Button.L1;
				case ButtonEnum.BUTTON_RIGHT: return Button.BUTTON_RIGHT;
				case ButtonEnum.BUTTON_LEFT: return Button.BUTTON_LEFT;
				case ButtonEnum.BUTTON_DOWN: return Button.BUTTON_DOWN;
				case ButtonEnum.RTRIGGER: return Button.RTRIGGER;
				case ButtonEnum.LTRIGGER: return Button.LTRIGGER;
			}
			return -1;
		}

		/// <summary>
		/// Tests run in order and the first equal field wins if two fields share an index; stick
		/// directions are never returned.
		/// </summary>
		public static ButtonEnum ButtonToEnum(int bid) {
			if (bid == Button.SELECT) return ButtonEnum.SELECT;
			if (bid == Button.START) return ButtonEnum.START;
			if (bid == Button.BUTTON_UP) return ButtonEnum.BUTTON_UP;
			if (bid == Button.BUTTON_DOWN) return ButtonEnum.BUTTON_DOWN;
			if (bid == Button.BUTTON_LEFT) return ButtonEnum.BUTTON_LEFT;
			if (bid == Button.BUTTON_RIGHT) return ButtonEnum.BUTTON_RIGHT;
			if (bid == Button.L1) return ButtonEnum.L1;
			if (bid == Button.R1) return ButtonEnum.R1;
			if (bid == Button.LCLICK) return ButtonEnum.LCLICK;
			if (bid == Button.RCLICK) return ButtonEnum.RCLICK;
			if (bid == Button.DPAD_UP) return ButtonEnum.DPAD_UP;
			if (bid == Button.DPAD_DOWN) return ButtonEnum.DPAD_DOWN;
			if (bid == Button.DPAD_LEFT) return ButtonEnum.DPAD_LEFT;
			if (bid == Button.DPAD_RIGHT) return ButtonEnum.DPAD_RIGHT;
			if (bid == Button.LTRIGGER) return ButtonEnum.LTRIGGER;
			if (bid == Button.RTRIGGER) return ButtonEnum.RTRIGGER;
			return ButtonEnum.NONE;
		}

		/// <summary>
		/// True while pressed; triggers read the raw button slot at Button.LTRIGGER/RTRIGGER, and are
		/// never pressed where that index has no slot.
		/// </summary>
		public static bool GetButton(int gid, ButtonEnum id) {
			if (Valid(gid) == false) {
				return false;
			}

			if (id == ButtonEnum.DPAD_UP) return instance.gamepad[gid].dpad[0].down;
			if (id == ButtonEnum.DPAD_DOWN) return instance.gamepad[gid].dpad[1].down;
			if (id == ButtonEnum.DPAD_LEFT) return instance.gamepad[gid].dpad[2].down;
			if (id == ButtonEnum.DPAD_RIGHT) return instance.gamepad[gid].dpad[3].down;

			// GetAxis has already inverted Y: with vThresh 0.5, a raw XBOX360 reading of -0.8
			// becomes 0.8 and counts as up.
			if (id == ButtonEnum.LSTICK_UP) return GetAxis(gid, Axis.LSTICKY) > instance.vThresh;
			if (id == ButtonEnum.LSTICK_DOWN) return GetAxis(gid, Axis.LSTICKY) < -instance.vThresh;
			if (id == ButtonEnum.LSTICK_LEFT) return GetAxis(gid, Axis.LSTICKX) < -instance.hThresh;
			if (id == ButtonEnum.LSTICK_RIGHT) return GetAxis(gid, Axis.LSTICKX) > instance.hThresh;

			if (id == ButtonEnum.RSTICK_UP) return GetAxis(gid, Axis.RSTICKY) > instance.vThresh;
			if (id == ButtonEnum.RSTICK_DOWN) return GetAxis(gid, Axis.RSTICKY) < -instance.vThresh;
			if (id == ButtonEnum.RSTICK_LEFT) return GetAxis(gid, Axis.RSTICKX) < -instance.hThresh;
			if (id == ButtonEnum.RSTICK_RIGHT) return GetAxis(gid, Axis.RSTICKX) > instance.hThresh;

			if (id == ButtonEnum.LTRIGGER) return Button.LTRIGGER < instance.buttonCount && instance.gamepad[gid].statButton[Button.LTRIGGER].down;
			if (id == ButtonEnum.RTRIGGER) return Button.RTRIGGER < instance.buttonCount && instance.gamepad[gid].statButton[Button.RTRIGGER].down;

			int bid = EnumToButton(id);
			if (bid == -1) {
				return false;
			}
			return (instance.gamepad[gid].statButton[bid].down || instance.gamepad[gid].statButton[bid].holding);
		}

		/// <summary>
		/// D-pad directions are true on every query during a press's first polled frame, while
		/// buttons and triggers latch initDown, so only the first query in a press returns true
		/// until release clears it. Stick directions always give false.
		/// </summary>
		public static bool GetButtonDown(int gid, ButtonEnum id) {
			if (Valid(gid) == false) {
				return false;
			}

			if (id == ButtonEnum.DPAD_UP) return instance.gamepad[gid].dpad[0].down && !instance.gamepad[gid].dpad[0].holding;
			if (id == ButtonEnum.DPAD_DOWN) return instance.gamepad[gid].dpad[1].down && !instance.gamepad[gid].dpad[1].holding;
			if (id == ButtonEnum.DPAD_LEFT) return instance.gamepad[gid].dpad[2].down && !instance.gamepad[gid].dpad[2].holding;
			if (id == ButtonEnum.DPAD_RIGHT) return instance.gamepad[gid].dpad[3].down && !instance.gamepad[gid].dpad[3].holding;

			if (id == ButtonEnum.LTRIGGER) return GetLTriggerDown(gid, false);
			if (id == ButtonEnum.RTRIGGER) return GetRTriggerDown(gid, false);

			int bid = EnumToButton(id);
			if (bid == -1) {
				return false;
			}
			if (instance.gamepad[gid].statButton[bid].down && !instance.gamepad[gid].statButton[bid].initDown) {
				instance.gamepad[gid].statButton[bid].initDown = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Wraps the trigger button as its own press/hold/release state, kept by Update; a query
		/// latches initDown so the result is true once per press.
		/// </summary>
		static bool GetLTriggerDown(int gid, bool callOnButton) {
			if (Valid(gid) == false) {
				return false;
			}
			// With callOnButton false all state steps are skipped, so a query changes nothing but
			// initDown.
			if (callOnButton && GetButton(gid, ButtonEnum.LTRIGGER)) {
				if (!instance.gamepad[gid].statLTrigger.down) {
					instance.gamepad[gid].statLTrigger.up = false;
					instance.gamepad[gid].statLTrigger.down = true;
					instance.gamepad[gid].statLTrigger.time = 0;
					if (callOnButton && instance.listener != null) {
						instance.listener.OnButtonDown(gid, GamePadManager.Button.LTRIGGER);
					}
				} else {
					instance.gamepad[gid].statLTrigger.holding = true;
					instance.gamepad[gid].statLTrigger.time += Time.deltaTime;
					if (callOnButton && instance.listener != null) {
						instance.listener.OnButtonHold(gid, GamePadManager.Button.LTRIGGER, instance.gamepad[gid].statLTrigger.time);
					}
				}
			} else {
				// up stays true from a release until the next press, so this branch runs once per
				// release, not on every idle frame.
				if (callOnButton && !instance.gamepad[gid].statLTrigger.up) {
					instance.gamepad[gid].statLTrigger.down = false;
					instance.gamepad[gid].statLTrigger.initDown = false;
					instance.gamepad[gid].statLTrigger.holding = false;
					instance.gamepad[gid].statLTrigger.up  = true;
					if (callOnButton && instance.listener != null) {
						instance.listener.OnButtonUp(gid, GamePadManager.Button.LTRIGGER);
					}
				}
			}
			if (!callOnButton && instance.gamepad[gid].statLTrigger.down && !instance.gamepad[gid].statLTrigger.initDown) {
				instance.gamepad[gid].statLTrigger.initDown = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same steps as GetLTriggerDown, applied to the right trigger's slot and state.
		/// </summary>
		static bool GetRTriggerDown(int gid, bool callOnButton) {
			if (Valid(gid) == false) {
				return false;
			}
			if (callOnButton && GetButton(gid, ButtonEnum.RTRIGGER)) {
				if (!instance.gamepad[gid].statRTrigger.down) {
					instance.gamepad[gid].statRTrigger.up = false;
					instance.gamepad[gid].statRTrigger.down = true;
					instance.gamepad[gid].statRTrigger.time = 0;
					if (callOnButton && instance.listener != null) {
						instance.listener.OnButtonDown(gid, GamePadManager.Button.RTRIGGER);
					}
				} else {
					instance.gamepad[gid].statRTrigger.holding = true;
					instance.gamepad[gid].statRTrigger.time += Time.deltaTime;
					if (callOnButton && instance.listener != null) {
						instance.listener.OnButtonHold(gid, GamePadManager.Button.RTRIGGER, instance.gamepad[gid].statRTrigger.time);
					}
				}
			} else {
				if (callOnButton && !instance.gamepad[gid].statRTrigger.up) {
					instance.gamepad[gid].statRTrigger.down = false;
					instance.gamepad[gid].statRTrigger.initDown = false;
					instance.gamepad[gid].statRTrigger.holding = false;
					instance.gamepad[gid].statRTrigger.up  = true;
					if (callOnButton && instance.listener != null) {
						instance.listener.OnButtonUp(gid, GamePadManager.Button.RTRIGGER);
					}
				}
			}
			if (!callOnButton && instance.gamepad[gid].statRTrigger.down && !instance.gamepad[gid].statRTrigger.initDown) {
				instance.gamepad[gid].statRTrigger.initDown = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// id is a raw statButton slot such as a Button field, not a ButtonEnum; reading up clears
		/// it, so only the first caller after a release sees true.
		/// </summary>
		public static bool GetButtonUp(int gid, int id) {
			if (Valid(gid) == false) {
				return false;
			}
			if (instance.gamepad[gid].statButton[id].up) {
				instance.gamepad[gid].statButton[id].up = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the value stored at the last poll; stick Y is negated on both platforms and
		/// D-pad Y under ODIN, which GetButton and the D-pad checks rely on for positive meaning
		/// up.
		/// </summary>
		public static float GetAxis(int gid, int id) {
			if (Valid(gid) == false) {
				return 0;
			}
			float rv = instance.gamepad[gid].statAxis[id].value;

			switch (instance.platform) {
				case Platform.XBOX360:
					if (id == Axis.LSTICKY || id == Axis.RSTICKY) {
						return rv * -1;
					}
					return rv;
				case Platform.ODIN:
					if (id == Axis.LSTICKY || id == Axis.RSTICKY || id == Axis.DPADY) {
						return rv * -1;
					}
					return rv;
				default:
					return instance.gamepad[gid].statAxis[id].value;
			}
		}
	}

	public interface GamePadBindListener {
		void GamePadBind_Changed(int bid, int value);
		void GamePadBind_Select(int bid, int value);
	}
}

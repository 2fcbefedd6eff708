/*
 * Plays one computer-controlled player's turn as a coroutine. It shows the AI screen, then, if
 * Region.Controlled reports the player still holds regions, buys units, attacks neighbours, shifts
 * units between owned regions and places the purchases. Each attack is handed to
 * BattleScreenManager through InputManager's regionSelected and regionTarget, and the turn waits
 * for it to finish. AI raises isProcessing and starts the coroutine, the coroutine raises isDone
 * when it ends, and Update, seeing both flags, clears them and ends the turn through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AIManager : MonoBehaviour {

	public int AICountDown = -1;
	
    public static AIManager instance;

	/// <summary>
	/// These two flags form a handshake: AI sets isProcessing, DoAI sets isDone as its last step,
	/// and Update resets both before calling EndTurn, so the turn ends on an Update after the
	/// coroutine has finished.
	/// </summary>
	public bool isProcessing = false;
	public bool isDone = false;

	void Awake() { instance = this; }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (isProcessing && isDone) {
			isProcessing = false;
			isDone = false;
			GameManager.instance.EndTurn(GameManager.EndTurnState.Normal);
		}
	}

    /// <summary>
    /// Only starts the turn; ending it is left to Update once DoAI raises isDone.
    /// </summary>
    public void AI(int playerID) {
		isProcessing = true;
		StartCoroutine(DoAI(playerID));
	}

    IEnumerator DoAI(int playerID) {
		UI.ShowScreen(UIManager.instance.AIScreen);
		AIScreenManager.instance.UpdateMessage("AI-Player " + playerID);
		AIScreenManager.instance.imageBackground.sprite = GameManager.instance.spriteRegion[playerID];

		// The status sprite shows alive or dead depending on whether Region.Controlled returns
		// more than zero; the same test below decides whether the player acts at all.
		if (Region.Controlled(playerID) > 0) {
				AIScreenManager.instance.imageStatus.sprite = AIScreenManager.instance.spriteAlive;
		} else {
				AIScreenManager.instance.imageStatus.sprite = AIScreenManager.instance.spriteDead;
		}
		// One physics step and then a full second pass so the AI screen is readable before it is
		// hidden.
		yield return new WaitForFixedUpdate();
		yield return new WaitForSeconds(1);
		UI.HideScreen(UIManager.instance.AIScreen);

		if (Region.Controlled(playerID) > 0) {

			//Producing Units
			List<GameObject> goReg = Region.GetOwnedRegions(playerID);

			// boarded and unboarded tally enemy borders: a border counts as boarded when the owned
			// region's UnitPower is at least the neighbour's UnitTotalValue, otherwise as
			// unboarded. The tally picks which unit types get bought.
			int boarded = 0;
			int unboarded = 0;
			for(int i = 0; i < goReg.Count; i++) {
				Region regSelected = goReg[i].GetComponent<Region>();
                regSelected.UnitPower();

				//Board
				for(int j = 0; j < regSelected.regionBorders.Count; j++) {
					// Borders are stored as names and resolved with GameObject.Find; only
					// neighbours whose playerID differs from the selected region's enter the
					// tally.
					if (GameObject.Find(regSelected.regionBorders[j])
								  .GetComponent<Region>().playerID != regSelected.playerID) {
						Region regTarget = GameObject.Find(regSelected.regionBorders[j])
												     .GetComponent<Region>();
						if (regTarget != null) {
							if (regTarget.playerID != playerID) {
								if (regSelected.UnitPower() >= regTarget.UnitTotalValue()) {
									boarded++;
								}
								if (regSelected.UnitPower() < regTarget.UnitTotalValue()) {
									unboarded++;
								}
							} else {
                                boarded++;
                            }
						} else {
							Debug.Log("Region Border null");
						}
					}
				}
			}

			// Purchase tier: at least twice as many boarded as unboarded borders buys from unit
			// types 2, 1 and 0; at least as many buys from 1 and 0; otherwise only type 0. With no
			// enemy borders both tallies are 0, so the first tier is taken.
			if (boarded >= unboarded * 2) {
				// Each pass tries the types from the highest index down and buys at most one of
				// each it can afford; the bound is current points divided by unitPrice[0], re-read
				// every pass. Example with prices 1, 2, 3 and 10 points: pass one buys types 2, 1,
				// 0 leaving 4; pass two buys types 2 and 0 leaving 0, and the loop stops.
				for(int i = 0; i < (GameManager.instance.productionPoints[playerID] / 
						UnitManager.instance.unitPrice[0]); i++) {
					for(int c = 2; c >= 0; c--) {
						if (GameManager.instance.productionPoints[playerID] >= 
								UnitManager.instance.unitPrice[c]) {
							PurchaseScreenManager.instance.unitsPurchased[playerID, c]++;
							GameManager.instance.productionPoints[playerID] -= (
										UnitManager.instance.unitPrice[c]);
						}
					}
				}
			} else if (boarded >= unboarded) {
				// Middle tier: the same pass-by-pass buying, limited to types 1 and 0.
				for(int i = 0; i < (GameManager.instance.productionPoints[playerID] / 
						UnitManager.instance.unitPrice[0]); i++) {
					for(int c = 1; c >= 0; c--) {
						if (GameManager.instance.productionPoints[playerID] >= 
								UnitManager.instance.unitPrice[c]) {
							PurchaseScreenManager.instance.unitsPurchased[playerID, c]++;
							GameManager.instance.productionPoints[playerID] -= (
										UnitManager.instance.unitPrice[c]);
						}
					}
				}
			} else {
				// Because the bound shrinks as points fall while i rises, 10 points at price 1 buy
				// five units here and leave 5 unspent.
				for(int i = 0; i < (GameManager.instance.productionPoints[playerID] / 
						UnitManager.instance.unitPrice[0]); i++) {
					if (GameManager.instance.productionPoints[playerID] >= 
							UnitManager.instance.unitPrice[0]) {
						PurchaseScreenManager.instance.unitsPurchased[playerID, 0]++;
						GameManager.instance.productionPoints[playerID] -= 
								UnitManager.instance.unitPrice[0];
					}
				}
			}

			//Battle
			for(int i = 0; i < goReg.Count; i++) {
				Region regSelected = goReg[i].GetComponent<Region>();

				// Only regions with UnitPower of at least 2 attack. Among neighbours held by
				// another player whose UnitPower does not exceed the attacker's, the strongest is
				// chosen and ties keep the first found; for example, with power 5 and neighbours
				// at 2, 5 and 7, the 5 is picked. A region that has already acted picks no target.
				if (regSelected.UnitPower() >= 2) {


				string target = null;
				// targetPower is overwritten by the first match, so this starting value never
				// enters a comparison.
				int targetPower = 999;
					for(int j = 0; j < regSelected.regionBorders.Count; j++) {
						Region regTarget = GameObject.Find(regSelected.regionBorders[j])
													 .GetComponent<Region>();
						if (regTarget != null) {
							if (regTarget.playerID != playerID) {
								if (!regSelected.acted &&
									regSelected.UnitPower() >= regTarget.UnitPower()) {
									if (target == null) {
										target = regTarget.name;
										targetPower = regTarget.UnitPower();
									} else if (regTarget.UnitPower() > targetPower) {
										target = regTarget.name;
										targetPower = regTarget.UnitPower();
									}
								}
							}
						} else {
							Debug.Log("Region Border null");
						}
					}
					if (target != null) {
						// BattleScreenManager reads attacker and defender from these InputManager
						// fields, so they must be set before Battle is called.
						InputManager.instance.regionSelected = regSelected;
						InputManager.instance.regionTarget = 
							GameObject.Find(target).GetComponent<Region>();

						// Camera move and both highlights each get half a second so the attack can
						// be followed on screen.
						GameManager.instance.CameraOnRegion(regSelected);
						yield return new WaitForSeconds(0.5f);

						InputManager.instance.regionSelected.SetColor(Region.colorOn);
						yield return new WaitForSeconds(0.5f);

						InputManager.instance.regionTarget.SetColor(Region.colorOn);
						yield return new WaitForSeconds(0.5f);

						//Warfare
						UI.ShowScreen(UIManager.instance.BattleScreen);

						// An empty target is an automatic win; otherwise a full dice battle is
						// played. Either way the battle is waited for to its end.
						if (InputManager.instance.regionSelected.UnitPower() > 0 &&
							InputManager.instance.regionTarget.UnitPower() <= 0) {
							yield return BattleScreenManager.instance.Battle(true);
						} else {
							yield return BattleScreenManager.instance.Battle(false);
						}
						UI.HideScreen(UIManager.instance.BattleScreen);

						Region.SetAllColorOff();
						// Both regions are refreshed and marked acted; acted regions make no
						// further attack and are skipped by the gathering step.
						InputManager.instance.regionSelected.UpdateRegion(true);
						InputManager.instance.regionTarget.UpdateRegion(false);
						InputManager.instance.regionSelected.acted = true;
						InputManager.instance.regionTarget.acted = true;
					}
				}
			}

			//Gathering
			goReg = Region.GetOwnedRegions(playerID);
			// Gathering re-reads owned regions so conquests are included. For each unacted region
			// with no WeakEnemyBorder, mp is reset, every owned region with a StrongEnemyBorder is
			// seeded with the total region count, SpreadMP runs on each owned region, and the
			// first owned neighbour whose mp exceeds the selected region's receives its units.
			for(int i = 0; i < goReg.Count;) {
				Region.ResetMP();
				Region regSelected = goReg[i].GetComponent<Region>();
				Region regBorderOwned = null;

				if (!regSelected.acted && regSelected.WeakEnemyBorder() == null) {
					int regCount = Region.GetAllRegions().Length;
					for(int ri = 0; ri < goReg.Count; ri++) {
						if (goReg[ri].GetComponent<Region>().StrongEnemyBorder() != null) {
							goReg[ri].GetComponent<Region>().mp = regCount;
						}
					}
					for(int ri = 0; ri < goReg.Count; ri++) {
						goReg[ri].GetComponent<Region>().SpreadMP();
					}

					for(int ri = 0; ri < regSelected.regionBorders.Count; ri++) {
						GameObject goTarget = GameObject.Find(regSelected.regionBorders[ri]);
						if (goTarget != null) {
							Region regTarget = goTarget.GetComponent<Region>();
							if (regTarget.playerID == playerID) {
								//Find booster
								if (regTarget.mp > regSelected.mp) {
									regBorderOwned = regTarget;
									break;
								}
							}
						}
					}


					if (regBorderOwned != null) {
						// maxSafeUnit marks the lowest-index type with moveable units; one unit of
						// it stays behind and every other moveable unit goes to the neighbour,
						// raising both its count and moved. Example: Moveable gives 0, 3 and 2, so
						// type 1 sends 2 and keeps 1 while type 2 sends 2. Regions with
						// UnitTotalValue of 1 or less send nothing.
						int maxSafeUnit = -1;
						int[] totalUnit = new int[UnitManager.typeCount];
						
						//Boost by migrate
						if (regSelected.UnitTotalValue() > 1) {
							for (int j = 0; j < UnitManager.typeCount; j++) {
								totalUnit[j] = regSelected.Moveable(j);

								if (maxSafeUnit == -1 && totalUnit[j] > 0) { maxSafeUnit = j; }

								regBorderOwned.unit[j].count += (maxSafeUnit == j ?
													  totalUnit[j] - 1 : totalUnit[j]);
								regBorderOwned.unit[j].moved += (maxSafeUnit == j ?
													  totalUnit[j] - 1 : totalUnit[j]);
								regSelected.unit[j].count -= (maxSafeUnit == j ?
													  totalUnit[j] - 1 : totalUnit[j]);
							}
                        }
						Region.UpdateOwnedRegions(playerID);
						// One frame passes after each move so the display catches up.
						yield return null;
					}
				}
				i++;
			}

			//Deploying
			goReg = Region.GetActedRegions(playerID);
			// Deployment starts at a random region and goes round the list.
			int max = goReg.Count - 1;
			// Deployment starts at index Dice.Roll(0, max); rid wraps to 0 once past max and
			// advances only when a unit is placed. Each visit places one purchased unit, Red
			// first, then Blue, then White. This pass visits each acted region once without
			// pausing. Example: three acted regions, start 2, two Red and one Blue bought: region
			// 2 gets Red, region 0 Red, region 1 Blue.
			int rid = Dice.Roll(0, max);
			
			for (int i = 0; i < goReg.Count; i++) {
				rid = (rid > max ? 0 : rid);
				Region regionTemp = goReg[rid].GetComponent<Region>();

				if (PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.Red] > 0) {
					regionTemp.unit[UnitManager.UnitColor.Red].count++;
					PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.Red]--;
					rid++;
				} else if (PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.Blue] > 0) {
					regionTemp.unit[UnitManager.UnitColor.Blue].count++;
					PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.Blue]--;

					rid++;
				} else if (PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.White] > 0) {
					regionTemp.unit[UnitManager.UnitColor.White].count++;
					PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.White]--;

					rid++;
				}
			}

			yield return new WaitForFixedUpdate();
			goReg = Region.GetOwnedRegions(playerID);
			max = goReg.Count - 1;
			rid = Dice.Roll(0, max);
			// Second pass goes twice round all owned regions with any remaining purchases, pausing
			// briefly after each so placement is visible.
			for (int i = 0; i < goReg.Count * 2; i++) {
				rid = (rid > max ? 0 : rid);
				Region regionTemp = goReg[rid].GetComponent<Region>();

				if (PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.Red] > 0) {
					regionTemp.unit[UnitManager.UnitColor.Red].count++;
					PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.Red]--;
					// Each placement refreshes the region with its own acted flag and pauses a
					// quarter second; anything still unplaced after this pass stays in
					// unitsPurchased.
					regionTemp.UpdateRegion(regionTemp.acted);
					yield return new WaitForSeconds(0.25f);
					rid++;
				} else if (PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.Blue] > 0) {
					regionTemp.unit[UnitManager.UnitColor.Blue].count++;
					PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.Blue]--;
					regionTemp.UpdateRegion(regionTemp.acted);
					yield return new WaitForSeconds(0.25f);
					rid++;
				} else if (PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.White] > 0) {
					regionTemp.unit[UnitManager.UnitColor.White].count++;
					PurchaseScreenManager.instance.unitsPurchased[playerID,
						UnitManager.UnitColor.White]--;
					regionTemp.UpdateRegion(regionTemp.acted);
					yield return new WaitForSeconds(0.25f);
					rid++;
				}
			}

			// A final refresh and a one-second pause close the active turn.
			Region.UpdateOwnedRegions(playerID);
			yield return new WaitForSeconds(1);
		} else {
			// A player without regions only shows the dead status before the turn ends.
			AIScreenManager.instance.imageStatus.sprite = AIScreenManager.instance.spriteDead;
			yield return new WaitForFixedUpdate();
			yield return new WaitForSeconds(1);
		}

		// Raising isDone lets Update end the turn.
		isDone = true;
		UI.HideScreen(UIManager.instance.AIScreen);
	}
}

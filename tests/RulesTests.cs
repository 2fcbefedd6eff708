/*
 * Checks small standalone rule helpers: dice bounds, hex conversions, Children.Do walking a parent
 * whose children move away during the walk, and the UI ready timer counting frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RulesTests
    {
        [Fact]
        public void DiceStaysWithinBothEnds()
        {
            HashSet<int> seen = new HashSet<int>();
            // With 600 rolls over six faces, a missing face is practically impossible, so every
            // value from 1 to 6 must appear.
            for (int i = 0; i < 600; i++)
            {
                int roll = Dice.Roll(1, 6);
                Assert.InRange(roll, 1, 6);
                seen.Add(roll);
            }
            Assert.Equal(6, seen.Count);
            // Equal bounds must return that bound.
            Assert.Equal(8, Dice.Roll(8, 8));
        }

        [Fact]
        public void HexDigitsAndEmptyText()
        {
            Assert.Equal("0000001F", Hex.IntToHex(31));
            // The round trip of int.MinValue checks that the sign bit survives, and 153 does the
            // same for a negative float.
            Assert.Equal(int.MinValue, Hex.HexToInt(Hex.IntToHex(int.MinValue)));
            Assert.Equal(-0.5f, Hex.HexToFloat(Hex.FloatToHex(-0.5f)));
            Assert.Equal("0A", Hex.ByteToHex(10, 2));
            Assert.Equal(0, Hex.HexToInt(""));
        }

        /// <summary>
        /// Re-parents each child it visits, so the source's child list shrinks while Children.Do is
        /// still walking it.
        /// </summary>
        class MoveAway : ChildProcess
        {
            public Transform to;
            public List<string> seen = new List<string>();
            public override void ProcessChild(Transform t)
            {
                seen.Add(t.name);
                t.SetParent(to);
            }
        }

        [Fact]
        public void ChildrenDoReachesEveryChildWhileTheyMove()
        {
            Harness.Fresh();
            Transform from = new GameObject("From").transform;
            for (int i = 0; i < 4; i++) new GameObject("C" + i).transform.SetParent(from);
            MoveAway move = new MoveAway { to = new GameObject("To").transform };
            Children.Do(from, move);
            // All four children must still be visited, in their original order, even though each
            // one leaves the parent as it is processed.
            Assert.Equal(new List<string> { "C0", "C1", "C2", "C3" }, move.seen);
            Assert.Equal(0, from.childCount);
            Assert.Equal(4, move.to.childCount);
        }

        [Fact]
        public void ReadyWaitsForItsFrames()
        {
            Harness.Fresh();
            Engine.Frame();
            // Ready is still false after one more frame and only turns true after the second.
            UI.SetReadyTimer(2);
            Assert.False(UI.Ready());
            Engine.Frame();
            Assert.False(UI.Ready());
            Engine.Frame();
            Assert.True(UI.Ready());
        }
    }
}

/*
 * Builds a four-region map under a fresh harness and checks Region's static queries, unit counts,
 * borders and move points against it. The constructor creates EditManager and UnitManager before
 * any region, because Make parents each region under EditManager.instance.mapContainer and the
 * unit values come from UnitManager.attackValue. xUnit makes a new instance for every test, so
 * each test starts from this same map and can change it freely.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Region's rules on a small hand-made map: A and B belong to player 0, C and D to player 1.
    /// </summary>
    public class RegionTests
    {
        Region a, b, c, d;

        public RegionTests()
        {
            Harness.Fresh();
            EditManager edit = new GameObject("EditManager").AddComponent<EditManager>();
            edit.mapContainer = new GameObject("Map").transform;
            UnitManager units = new GameObject("UnitManager").AddComponent<UnitManager>();
            units.attackValue = new int[] { 1, 2, 3, 0 };
            a = Make("A", 0, 2, 0, 0);
            b = Make("B", 0, 2, 0, 1);
            c = Make("C", 1, 1, 0, 0);
            d = Make("D", 1, 5, 0, 0);
            // Borders are one-way: A lists C, but C never lists A, and only B lists D.
            a.AddBorder("B");
            a.AddBorder("C");
            // Added twice on purpose: BordersAndEnemyNeighbours expects regionBorders to hold C
            // only once.
            a.AddBorder("C");
            b.AddBorder("A");
            b.AddBorder("D");
        }

        /// <summary>
        /// Sets the owner and adds infantry, artillery and tank dice in that order; a count of zero
        /// is still passed to AddDice.
        /// </summary>
        static Region Make(string name, int owner, int inf, int art, int tnk)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(EditManager.instance.mapContainer);
            Region r = go.AddComponent<Region>();
            r.playerID = owner;
            r.AddDice(UnitManager.UnitType.Infantry, inf);
            r.AddDice(UnitManager.UnitType.Artillary, art);
            r.AddDice(UnitManager.UnitType.Tank, tnk);
            return r;
        }

        [Fact]
        public void OwnershipCountsAndStrongest()
        {
            // GetAllRegions is expected to return the regions in creation order, and
            // GetOwnedRegions keeps that order.
            Assert.Equal(new[] { a.gameObject, b.gameObject, c.gameObject, d.gameObject }, Region.GetAllRegions());
            Assert.Equal(new List<GameObject> { a.gameObject, b.gameObject }, Region.GetOwnedRegions(0));
            Assert.Equal(2, Region.Controlled(1));
            Assert.Equal(0, Region.Controlled(2));
            // B, with three units, beats A, with two, for player 0; a player who owns nothing gets
            // null.
            Assert.Same(b.gameObject, Region.GetStrongestRegion(0));
            Assert.Null(Region.GetStrongestRegion(2));
            b.acted = true;
            Assert.Equal(new List<GameObject> { b.gameObject }, Region.GetActedRegions(0));
            Assert.Equal(5, b.UnitTotalValue());
        }

        [Fact]
        public void MovedUnitsAndClearActed()
        {
            // Marks B's single tank as moved, so two of its three units stay moveable.
            b.unit[UnitManager.UnitType.Tank].moved = 1;
            b.acted = true;
            Assert.Equal(3, b.UnitPower());
            Assert.Equal(2, b.Moveable());
            Assert.Equal(0, b.Moveable(UnitManager.UnitType.Tank));
            Assert.Equal(1, b.Moved());
            Assert.Equal(2, b.MoveableTotel());
            // ClearActed(false) resets the acted flags but keeps moved counts; only
            // ClearActed(true) clears them, bringing B back to three moveable units.
            Region.ClearActed(false);
            Assert.False(b.acted);
            Assert.Equal(1, b.Moved());
            Region.ClearActed(true);
            Assert.Equal(0, b.Moved());
            Assert.Equal(3, b.Moveable());
        }

        [Fact]
        public void BordersAndEnemyNeighbours()
        {
            Assert.Equal(new List<string> { "B", "C" }, a.regionBorders);
            Assert.True(a.isBordering("C"));
            Assert.False(a.isBordering("D"));
            // A's only listed enemy neighbour is C with one infantry, so C is A's weak enemy
            // border and A has no strong one; B's enemy D, with five, is strong.
            Assert.Same(c, a.WeakEnemyBorder());
            Assert.Null(a.StrongEnemyBorder());
            Assert.Same(d, b.StrongEnemyBorder());
            Assert.Null(b.WeakEnemyBorder());
        }

        [Fact]
        public void MovePointsSpreadToOwnRegionsOnly()
        {
            // E is a second player-0 neighbour of B, made after the constructor, so the spread can
            // reach both an own region and enemy regions.
            Region e = Make("E", 0, 1, 0, 0);
            b.AddBorder("E");
            e.AddBorder("B");
            b.mp = 4;
            e.mp = 9;
            // B's 4 leaves A at 3 and E keeps its higher 9, while enemy regions C and D stay at 0.
            b.SpreadMP();
            Assert.Equal(3, a.mp);
            Assert.Equal(9, e.mp);
            Assert.Equal(0, d.mp);
            Assert.Equal(0, c.mp);
            Region.ResetMP();
            Assert.Equal(0, e.mp);
        }
    }
}

/*
 * Covers the main page ship lists. Filter buttons pick which list is active and move the list_bu
 * highlight. Buying a ship records it and adds buttons to its lists. A list from the server
 * replaces only the ship buttons, at the end of the frame. Clicking a ship selects it, and a drag
 * turns the camera. Ids map to buttons as the assertions show: ship_ca_01 to
 * main_ship_1_01_button, ship_dd_02 to main_ship_1_08_button, ship_bb_01 to main_ship_112_button,
 * and ship_bb_02 to main_ship_113_button.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using Xunit;

public class ShipListTests
{
    [Fact]
    public void AFilterShowsItsListMovesTheHighlightAndStaysForTheMainPage()
    {
        using (Menu m = Menu.Started("file ship_list ship_ca_01,ship_dd_02"))
        {
            m.Click("main_filter_dd");
            Assert.True(m.menu.ship_list_dd.gameObject.active);
            Assert.False(m.menu.ship_list_all.gameObject.active);
            Assert.False(m.menu.ship_list_ca.gameObject.active);
            // After the dd filter is picked, list_bu is that filter's button and shows the
            // guangxiao_all sprite, while the all button goes back to filter_all.
            Assert.Equal("main_filter_dd", m.menu.list_bu.name);
            Assert.Equal("guangxiao_all", m.menu.list_bu.target.spriteName);
            Assert.Equal("filter_all", m.menu.list_all_bu.target.spriteName);
            // Visiting the shop and escaping back keeps the dd filter rather than resetting it to
            // all.
            m.Click("main_shop_button");
            m.Run("frames 6", "escape");
            Assert.True(m.menu.ship_list_dd.gameObject.active);
            Assert.False(m.menu.ship_list_all.gameObject.active);
        }
    }

    [Fact]
    public void ABoughtShipIsRecordedAndJoinsItsLists()
    {
        using (Menu m = Menu.Started())
        {
            m.Click("main_filter_ca");
            // Firing add_ship logs a Ship_Purchase event, appends the id to the ship_list file and
            // writes "have":1 into the ship's own file.
            Assert.Contains("flurry: Ship_Purchase ship_dd_02", m.Said("fire add_ship ship_dd_02"));
            Assert.Equal("ship_ca_01,ship_dd_02", FileUtils.getInstance().ReadFile("ship_list"));
            Assert.Contains("\"have\":1", FileUtils.getInstance().ReadFile("ship_dd_02"));
            Assert.Equal(new[] { "main_ship_1_01_button", "main_ship_1_08_button" }, Menu.Items(m.menu.ship_list_all));
            Assert.Equal(new[] { "main_ship_1_08_button" }, Menu.Items(m.menu.ship_list_dd));
            // The new button joins the all, dd and level lists. The ca filter is dropped in favour
            // of all, with num 8 on the new item.
            Assert.Equal(new[] { "main_ship_1_01_button", "main_ship_1_08_button" }, Menu.Items(m.menu.level_ship_list));
            Assert.Equal(8, m.menu.ship_list_all.transform.GetChild(1).GetComponent<NGUIShipItem>().num);
            Assert.Equal("main_filter_all", m.menu.list_bu.name);
            Assert.True(m.menu.ship_list_all.gameObject.active);
            // ship_sp_01 lands in the bb list as main_ship_116_button.
            m.Run("fire add_ship ship_sp_01");
            Assert.Equal(new[] { "main_ship_116_button" }, Menu.Items(m.menu.ship_list_bb));
        }
    }

    [Fact]
    public void AShipBoughtAwayFromTheMainPageFadesInWhenThePageOpens()
    {
        using (Menu m = Menu.Started())
        {
            m.Click("main_shop_button");
            m.Run("fire add_ship ship_bb_01");
            // The bought ship's button is the second child of the all list. While the shop is open
            // it stays inactive, and the list's parent panel sits at alpha 0.
            GameObject button = m.menu.ship_list_all.transform.GetChild(1).gameObject;
            UIPanel panel = m.menu.ship_list_all.transform.parent.GetComponent<UIPanel>();
            Assert.False(button.active);
            Assert.Equal(0, panel.alpha);
            // Ten frames after returning to the main page, the button is active and the alpha has
            // reached 1.
            m.Run("frames 6", "escape", "frames 10");
            Assert.True(button.active);
            Assert.Equal(1, panel.alpha);
        }
    }

    [Fact]
    public void TheServersListReplacesOnlyTheShipButtonsAtTheEndOfTheFrame()
    {
        using (Menu m = Menu.Started("file ship_list ship_ca_01,ship_dd_02"))
        {
            // A child that is not a ship button is added so the refresh can be shown to leave it
            // alone.
            new GameObject("header").transform.parent = m.menu.ship_list_all.transform;
            m.Run("fire refreshShipList ship_ca_01,ship_ca_03,ship_bb_01");
            // Right after the fire there are 6 children: the header, the two old buttons and three
            // new ones. The old buttons only go at the end of the frame.
            Assert.Equal(6, m.menu.ship_list_all.transform.GetChildCount());
            m.Run("frames 1");
            Assert.Equal(new[] { "header", "main_ship_1_01_button", "main_ship_1_03_button", "main_ship_112_button" }, Menu.Items(m.menu.ship_list_all));
            Assert.Equal(new[] { "main_ship_1_01_button", "main_ship_1_03_button" }, Menu.Items(m.menu.ship_list_ca));
            Assert.Empty(Menu.Items(m.menu.ship_list_dd));
            Assert.Equal("ship_ca_01,ship_ca_03,ship_bb_01", FileUtils.getInstance().ReadFile("ship_list"));
            // Three new ids, then a fire with no list, then one frame, leave 4 children: the
            // header plus three buttons. The empty fire does not leave the list bare.
            m.Run("fire refreshShipList ship_ca_02,ship_ca_04,ship_ca_05", "fire refreshShipList", "frames 1");
            Assert.Equal(4, m.menu.ship_list_all.transform.GetChildCount());
            // An unknown id raises KeyNotFoundException out of Run.
            Assert.Throws<KeyNotFoundException>(() => m.Run("fire refreshShipList ship_xx_01"));
        }
    }

    [Fact]
    public void ClickingAShipMakesItCurrentAndShowsItsModel()
    {
        using (Menu m = Menu.Started("file ship_list ship_ca_01,ship_dd_02"))
        {
            // Each ship button's sprite is named after its ship id.
            Assert.Equal("ship_dd_02", GameObject.Find("main_ship_1_08_button").GetComponent<UISprite>().spriteName);
            // Clicking sets env.Ship to 8, writes "8" to the ship file, shows only the Ship_Show/8
            // model and shares ShipShow's cams with cm2.
            m.Click("main_ship_1_08_button");
            Assert.Equal(8, m.env.Ship);
            Assert.Equal("8", FileUtils.getInstance().ReadFile("ship"));
            Assert.Equal(new[] { "Ship_Show/8" }, m.Models);
            Assert.Same(UnityEngine.Object.FindObjectOfType<ShipShow>().cams, m.menu.cm2.cams);
        }
    }

    [Fact]
    public void ADragTurnsTheCameraWithinItsClampsUntilTheDriftDiesOrAPressStopsIt()
    {
        using (Menu m = Menu.Started())
        {
            // A vertical drag of 60 leaves the x angle held at -8 after 100 frames.
            m.Run("drag drag_area 0 60", "frames 100");
            Assert.Equal(-8f, m.menu.cm.eulerAngles.x);
            // Three hundred frames later the drift has dropped to a squared speed of at most 1.
            m.Run("frames 300");
            Assert.True(m.menu.velocity.sqrMagnitude <= 1);
            m.Run("drag drag_area 30 0", "frames 5");
            Assert.True(m.menu.cm.eulerAngles.y > 0);
            // A press sets the velocity to zero, and the angles then stay put for 10 frames.
            m.Run("press drag_area");
            Assert.Equal(Vector3.zero, m.menu.velocity);
            Vector3 still = m.menu.cm.eulerAngles;
            m.Run("frames 10");
            Assert.Equal(still, m.menu.cm.eulerAngles);
        }
    }
}

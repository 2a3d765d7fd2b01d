/*
 * Enters the town against the test server and checks the map's plant list. It covers the server's
 * five buildings, a building placed from the build card at 144,144 and posted as assetbuild_start,
 * a sale posted as asset_sell, and an OK refused on a taken cell.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The town map, from the start; building through the build card and BuildOKMenu.</summary>
	public class MapTests : World
	{
		/// <summary>
		/// Returns the plant whose map cell equals x,y exactly, or null when the cell is empty.
		/// </summary>
		internal static PlantData At(MapPlantList list, int x, int y)
		{
			return list.plantList.Cast<PlantData>().FirstOrDefault(p => p.mapPos == new Vector2(x, y));
		}

		[Fact]
		public void TheTownHoldsTheServersBuildingsAndANewOneIsBuiltThroughTheCardAndTheOKButton()
		{
			using (GameServer.Server server = StartServer())
			{
				MapPlantList list = IntoTheTown();
				// The order is the order of the plant list, which the town built from the server's
				// answer.
				Assert.Equal(new[] { 11, 1, 8, 9, 48 }, list.plantList.Cast<PlantData>().Select(p => p.plantID));

				Host.Commands.Tap(Host.Commands.Resolve("Build/0/1"));
				Host.Commands.Tap(Host.Commands.Resolve("gobjBtn/OK"));
				Assert.True(Player.RunUntil(() => MapDef.gameMode == MapDef.GAME_MODE_NORMAL, 60));

				PlantData built = At(list, 144, 144);
				Assert.Equal(1, built.plantID);
				Assert.Equal(1, built.cnd);
				Assert.Equal(2900, GameResData.coin);
				Hashtable posted = Posted(server, "assetbuild_start");
				// The posted body is decoded with MiniJSON, so the coordinates and asset ID come
				// back as doubles.
				Assert.Equal(new object[] { 144.0, 144.0, 1.0 }, new[] { posted["posX"], posted["posY"], posted["assetID"] });
			}
		}

		/// <summary>The shooting range is sold from its window and leaves the town.</summary>
		[Fact]
		public void ABuildingIsSoldFromItsWindow()
		{
			using (GameServer.Server server = StartServer())
			{
				MapPlantList list = IntoTheTown();
				ClearTheFirstMission();
				Touch(138, 150);
				TapWhenTouchable("MapWindow/gobjSellBtn");
				TapWhenTouchable("MapEventReceiver/Dialog/ButtonYes");
				// Waits both for the plant to leave the list and for the map to return to normal
				// mode after the sale.
				Assert.True(Player.RunUntil(() => At(list, 138, 150) == null && MapDef.gameMode == MapDef.GAME_MODE_NORMAL, 60));
				Hashtable posted = Posted(server, "asset_sell");
				Assert.Equal(new object[] { 138.0, 150.0 }, new[] { posted["posX"], posted["posY"] });
				Assert.Equal(3250, GameResData.coin);
			}
		}

		[Fact]
		public void PlacingANewBuildingOnATakenCellIsRefusedByTheOKButton()
		{
			using (GameServer.Server server = StartServer())
			{
				MapPlantList list = IntoTheTown();
				Host.Commands.Tap(Host.Commands.Resolve("Build/0/1"));

				Drag(144, 144, 138, 138);		// the new building, onto the Gang Office at 138,138
				// Dragging onto an occupied cell clears the placement flag before OK is tapped.
				Assert.False(MapDef.setPlantOKFlag);
				Host.Commands.Tap(Host.Commands.Resolve("gobjBtn/OK"));
				Frames(30);

				// Still the server's five buildings, the Gang Office still at 138,138, and nothing
				// posted.
				Assert.Equal(5, list.GetListCount());
				Assert.Equal(11, At(list, 138, 138).plantID);
				Assert.Null(Posted(server, "assetbuild_start"));
			}
		}
	}
}

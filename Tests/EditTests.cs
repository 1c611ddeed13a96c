// The ship editing job on the home island, run from the start as a player does: a ship of the fleet is
// picked (its info window shows what it carries) and dragged to a new place, the place is saved on the
// server when the player leaves the island, and the island has the ship there the next time. Then the
// rules the fleet keeps (no ship on the island, out of the fleet's area or on another ship; over the
// placement limit a ship only comes out in place of one that may leave) and the building and upgrading
// of ships (costs, drawings, timers, gems to finish, cancelling for half the gold).
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EditTests
{
    const string Start = "frames 1500\n" + GameDriver.Download + "frames 300\n" +
        "wait start/ui/ui_root/ui_dialog/anc_center/login_bonus_got_window/m_ok_button\ntap start/ui/ui_root/ui_dialog/anc_center/login_bonus_got_window/m_ok_button\nframes 30\n" +
        "tap start/ui/ui_root/ui_dialog/anc_center/login_bonus_window/m_window/close\nframes 30\n";
    const string Ship = "start/scene/sim/m_fleet_set_manager/SimShipScript(Clone)";
    const string Panel = "start/ui/ui_root/ui_main/anc_center/FleetSetUI/m_parent_root/";
    const string Menu = "start/ui/ui_root/ui_main/anc_center/sim_main_ui/";
    const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
    const string Info = "start/ui/ui_root/ui_dialog/anc_center/sim_ship_info_new(Clone)_full_window";
    const string Messages = "start/ui/ui_root/ui_system/anc_top/instant_message";
    // A tap on the sea away from the selected ship (on the gold ship moored off the island) lets it go.
    const string Elsewhere = "tap start/scene/sim/_sim_homeport_islandbase_01_(Clone)/null:null/landmark_5/_sim_gold_ship_01_(Clone)\nframes 10\n";
    // Leaving the island (for the map) sends the fleet's moves.
    const string Leave = "tap " + Menu + "m_map_button\nframes 60\n";
    const string EditScene = "start/scene/edit/";
    const string OpenEditor = "scene edit\nframes 60\npress PRODUCT DATA\nframes 90\n";
    const string BuildList = "tap " + Menu + "m_build_button\nframes 30\n" +
        "tap start/ui/ui_root/ui_main/anc_center/sim_main_ui_tab_menu/m_list/m_dynamic_scroll/cell_0/m_item_button\nframes 30\n";

    [Fact]
    public void MovedShipIsSavedAndKeptOnTheIsland()
    {
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(Start + "tap " + Ship + "\nframes 10\nscreen start/ui/ui_root/ui_main/anc_center/FleetSetUI\n" +
            "tap " + Panel + "m_set_01/m_info_button\nframes 30\nscreen " + Info + "\ntap " + Info + "/m_close_button\nframes 60\n" +
            "drag " + Ship + " 0 64\nframes 10\n" + Elsewhere + Leave, data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_name \"Sloop\"", output);
        Assert.Contains("m_info_button *", output);
        Assert.Contains("m_obj_name \"Cannon\"", output);
        Assert.Contains("game/MoveUserShip(user_ship_id=1001, pos_x=8, pos_y=8, placement_id=1) -> 0", output);
        Assert.Equal("8,8", Place(data, 1001));

        // Back on the island the ship is where it was left: dragged back by as much, it is at its first place.
        output = GameDriver.RunPlayer(Start + "tap " + Ship + "\nframes 10\ndrag " + Ship + " 0 -64\nframes 10\n" + Elsewhere + Leave, data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/MoveUserShip(user_ship_id=1001, pos_x=0, pos_y=0, placement_id=1) -> 0", output);
    }

    // Onto the island, out of the fleet's area and onto another ship: each is refused and the ship goes
    // back, nothing is sent. With the fleet at its placement limit a docked ship only comes out in place of
    // one: not of a main ship, but of an escort, after the player confirms it.
    [Fact]
    public void PlacesAreRefusedAndTheFullFleetReplacesAShip()
    {
        string data = Prepared(state =>
        {
            AddShip(state, 1003, 3, 6, -6, 1);
            AddShip(state, 1004, 2, 15, 15, 1);
            AddShip(state, 1005, 2, 23, 15, 1);
            AddShip(state, 1006, 2, 23, -8, 1);
            AddShip(state, 1002, 3, 0, 0, 0);
        });
        string output = GameDriver.RunPlayer(Start + "tap " + Ship + "\nframes 10\n" +
            "drag " + Ship + " -100 0\nframes 5\ndrag " + Ship + " 300 0\nframes 5\ndrag " + Ship + " 60 0\nframes 5\n" +
            Elsewhere + "screen " + Messages + "\n" + Leave, data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Equal(3, Regex.Matches(output, "message \"").Count);
        Assert.DoesNotContain("game/MoveUserShip(", output);
        Assert.Equal("0,0", Place(data, 1001));

        output = GameDriver.RunPlayer(Start + BuildList + "tap " + Ship + "[2]\nframes 10\nscreen " + Messages + "\n" +
            "tap " + Ship + "[1]\nframes 10\nscreen " + Dialogs + "ship_building_window\n" +
            "tap " + Dialogs + "ship_building_window/m_button\nframes 90\n", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("message \"", output);
        Assert.Equal(2, Regex.Matches(output, "m_name \"Brig\"").Count);
        Assert.Matches("game/MoveUserShip\\(user_ship_id=1003_1002, .*, placement_id=0_1\\) -> 0", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(0, (int)ShipOf(state, 1003)["placement_id"]);
        Assert.Equal(1, (int)ShipOf(state, 1002)["placement_id"]);
    }

    // An upgrade costs gold and drawings and runs a timer that gems finish; without the drawings the next
    // one is refused. A new ship from the dock is built where it is put, and cancelling gives half its gold
    // back and leaves it unbuilt.
    [Fact]
    public void ShipsAreUpgradedAndBuiltForTheirCosts()
    {
        string data = Prepared(state => AddShip(state, 1002, 2, 0, 0, 0, 0));
        string upgrade = "tap " + Ship + "\nframes 10\ntap " + Panel + "m_set_01/m_upgrade_button\nframes 30\n" +
            "screen " + Dialogs + "sim_ship_level_up_window_2\ntap " + Dialogs + "sim_ship_level_up_window_2/m_upgrade_button\nframes 90\n";
        string output = GameDriver.RunPlayer(Start + upgrade +
            "tap " + Ship + "\nframes 10\ntap " + Panel + "m_set_02/m_complete_button\nframes 30\n" +
            "tap " + Dialogs + "dialog_/m_buttons/confirm\nframes 90\n" + upgrade +
            BuildList + "tap " + Panel + "m_set_01/m_upgrade_button\nframes 90\n" +
            "tap " + Ship + "[1]\nframes 10\ntap " + Panel + "m_set_02/m_build_cancel_button\nframes 30\n" +
            "tap " + Dialogs + "dialog_/m_buttons/yes_no_accept\nframes 60\n", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_level_after \"Lv.2\"", output);
        Assert.Contains("m_level_after \"Lv.3\"", output);
        Assert.Contains("0/2[-]\"", output);
        Assert.Single(Regex.Matches(output, "game/UpgradeUserShip\\(user_ship_id=1001"));
        Assert.Contains("game/ImmediateBuildUserShip(user_ship_id=1001, cp=1", output);
        Assert.Contains("game/UpgradeUserShip(user_ship_id=1002, pos_x=10, pos_y=0, placement_id=1) -> 0", output);
        Assert.Contains("game/CancelUserShip(user_ship_id=1002", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(2, (int)ShipOf(state, 1001)["level"]);
        Assert.Equal(0, (int)ShipOf(state, 1001)["is_building"]);
        Assert.Equal(0, (int)ShipOf(state, 1002)["level"]);
        Assert.Equal(5000 - 500 - 800 + 400, (int)state["Param"]["gold"]);
        Assert.Equal(99, (int)state["Cp"]["cp_total"]);
    }

    // The formation editor, a makers' tool, opened in the editor while the game runs: it loads the formation
    // table, the soldier teams from the server and the formation's ships with their fighting power; a ship
    // put out on the sea from the placement list joins the formation (its power grows), and a save writes
    // the formation under the project's folder. The placement list follows the quest id typed (letters and
    // digits only).
    [Fact]
    public void FormationEditorOpensInTheEditorAndSavesUnderTheProject()
    {
        string saved = Path.Combine(GameDriver.ProjectRoot, "Temp", "EditFormation", "ship_formation_data.cs");
        if (File.Exists(saved)) File.Delete(saved);
        const string Edit = "start/scene/edit/";
        const string Quest = "tap " + Edit + "m_edit_ui/m_main/m_quest_input\ntype ";
        string output;
        try
        {
            output = GameDriver.RunPlayer(Start + "scene edit\nframes 60\npress PRODUCT DATA\nframes 90\nscreen " + Edit + "m_edit_ui/m_main/m_current_formation\n" +
            Quest + "raiders\nkey Return\nframes 5\nscreen " + Edit + "m_edit_ui/m_message\n" +
            "tap " + Edit + "_other_rtsarea_ocean_01_01_(Clone)/surface\nframes 10\nscreen " + Edit + "m_edit_ui/m_main/m_placement_list\n" +
            "tap " + Edit + "m_edit_ui/m_main/m_placement_list/m_grid/edit_placement_part(Clone)[1]/m_button\nframes 10\n" +
            "tap " + Edit + "m_edit_ui/m_main/m_save_button\nframes 10\nscreen " + Edit + "m_edit_ui\n" +
            Quest + "!\nkey Return\nframes 5\nscreen " + Edit + "m_edit_ui/m_message\n", null, "--editor");
        }
        finally { RemoveWrittenOnStop(); }

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/GetFormationTeamList() -> 0", output);
        Assert.Contains("m_txt \"CORAL_RAIDERS\"", output);
        Assert.Contains("m_power \"3400\"", output);
        Assert.Contains("m_power \"5150\"", output);
        Assert.Contains("m_message \"CORAL_RAIDERS", output);
        // The placement list is the quest's that is typed (letters and digits only).
        Assert.Contains("m_message \"QUEST_ID:raiders", output);
        Assert.Contains("m_txt \"raider_frigate\"", output);
        Assert.DoesNotContain("m_txt \"escort_brig\"", output);
        Assert.Contains("m_message \"半角", output);
        string source = File.ReadAllText(saved);
        Assert.Contains("\"CORAL_RAIDERS\"", source);
        Assert.Matches("new BtlShipFormationOneData\\(\\s*1,\\s*2,\\s*8f,\\s*6f", source);
        Assert.Equal(2, Regex.Matches(source, "new BtlShipFormationOneData\\(\\s*1,\\s*2,").Count);
        Assert.Contains("VICTORY_CONDITION_TGT_TYPE.CHARA_ALL", source);
    }

    // In the formation editor a tap on a ship selects it (its panel names it; it carries its grid); with its
    // info shown, a tap on one of its facilities lists that facility's values.
    [Fact]
    public void ShipsAndTheirPartsAreSelectedByTapInTheEditor()
    {
        const string Sloop = EditScene + "m_fleet_set_manager/ship";
        string output = GameDriver.RunPlayer(Start + OpenEditor + "screen " + Sloop + "\ntap " + Sloop + "\nframes 10\nscreen " + EditScene + "m_edit_ui/m_ship\n" +
            "tap " + EditScene + "m_edit_ui/m_ship/m_info_button\nframes 10\n" +
            "tap " + Sloop + "/_ship_sloop_01_(Clone)/_shipobj_01_/ShipObject\nframes 10\nscreen " + EditScene + "m_edit_ui/m_info\n", null, "--editor");

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("  grid_base", output);
        Assert.Contains("m_name \"raider_sloop\"", output);
        Assert.Contains("m_info_text \"[施設:1]\\nINDEX : 1\\nID : 1\\nLV : 3", output);
    }

    // The editor's test battle: the formation's ships, a brig put out and saved with them, fight on both
    // sides on their grids (it is won: the formation's victory condition, all soldiers down, holds with none
    // aboard), nothing goes to the server, and the result's next comes back to the editor at the same formation.
    [Fact]
    public void TestBattleStartsFromTheEditorAndComesBack()
    {
        const string Ui = "start/ui/ui_root/ui_main/anc_center/";
        string output;
        try
        {
            output = GameDriver.RunPlayer(Start + OpenEditor + "tap " + EditScene + "_other_rtsarea_ocean_01_01_(Clone)/surface\nframes 10\n" +
                "tap " + EditScene + "m_edit_ui/m_main/m_placement_list/m_grid/edit_placement_part(Clone)/m_button\nframes 10\n" +
                "tap " + EditScene + "m_edit_ui/m_main/m_save_button\nframes 10\ntap " + EditScene + "m_edit_ui/m_main/m_battle_button\n" +
                "frames 300\nscreen start/scene/battle\ntap " + Ui + "BattleUIRoot/m_start_btn\n" +
                "frames 300\nscreen " + Ui + "result_window\ntap " + Ui + "result_window/m_next_button\n" +
                "frames 60\nwait " + EditScene + "m_edit_ui/m_main/m_current_formation\nframes 10\nscreen " + EditScene + "m_edit_ui/m_main/m_current_formation\n", null, "--editor");
        }
        finally { RemoveWrittenOnStop(); }

        Assert.DoesNotContain("[Exception]", output);
        Assert.Equal(2, Regex.Matches(output, "ShipScript\\(Clone\\) \\*\\s+_ship_sloop_01_").Count);
        Assert.Equal(2, Regex.Matches(output, "ShipScript\\(Clone\\) \\*\\s+_ship_frigate_01_").Count);
        Assert.Equal(2, Regex.Matches(output, "ShipScript\\(Clone\\) \\*\\s+_ship_brig_01_\\(Clone\\)\\s+_grid_").Count);
        Assert.Contains("m_result_label \"WIN\"", output);
        Assert.DoesNotContain("Battle(", output);
        Assert.Contains("m_txt \"CORAL_RAIDERS\"", output[output.LastIndexOf("m_current_formation")..]);
    }

    // The editor's formation list (Load) shows each formation with its quest, template and power; the search
    // word keeps the names holding it (upper-cased, as the editor names formations), and a row makes its formation
    // the current one. The victory mode lists its conditions. New and Rename take a name typed in their field:
    // one starting with a digit is refused.
    [Fact]
    public void FormationsAreListedSearchedMadeAndRenamedInTheEditor()
    {
        const string Main = EditScene + "m_edit_ui/m_main/";
        const string Name = "tap " + Main + "m_new_formation_input\ntype ";
        string output = GameDriver.RunPlayer(Start + OpenEditor + "tap " + Main + "m_load_button\nframes 10\nscreen " + Main + "m_formation_list\n" +
            "tap " + Main + "m_search_input\ntype guard\nkey Return\nframes 10\nscreen " + Main + "m_formation_list\n" +
            "tap " + Main + "m_formation_list/m_grid/edit_formation_part(Clone)/m_button\nframes 10\nscreen " + Main + "m_current_formation\n" +
            "tap " + Main + "m_victory_mode_toggle\nframes 10\nscreen " + Main + "m_victory_cond_list\n" +
            "tap " + Main + "m_new_button\nframes 10\n" + Name + "1fleet\nkey Return\nframes 5\nscreen " + EditScene + "m_edit_ui/m_message\n" +
            "tap " + Main + "m_bg/m_event\nframes 10\ntap " + Main + "m_new_button\nframes 10\n" + Name + "storm_fleet\nkey Return\nframes 10\n" +
            "tap " + Main + "m_rename_button\nframes 10\n" + Name + "_2\nkey Return\nframes 10\nscreen " + Main + "m_current_formation\n", null, "--editor");

        Assert.DoesNotContain("[Exception]", output);
        string[] screens = output.Split("> screen ");
        Assert.Matches("m_quest_id \"raiders\"\\s+m_template_id \"1\"\\s+m_power \"3400\"(\\s+m_mark_\\w+)*\\s+m_txt \"CORAL_RAIDERS\"(.*\\n)*.*m_txt \"HARBOUR_GUARD\"", screens[1]);
        Assert.Contains("m_txt \"HARBOUR_GUARD\"", screens[2]);
        Assert.DoesNotContain("CORAL_RAIDERS", screens[2]);
        Assert.Contains("m_txt \"HARBOUR_GUARD\"", screens[3]);
        Assert.Contains("m_txt \"兵の全滅\"", screens[4]);
        Assert.Contains("m_message \"先頭に数字", screens[5]);
        Assert.Contains("m_txt \"STORM_FLEET_2\"", screens[6]);
    }

    // A new formation's name that a formation has in another case is refused (the editor keeps names upper-cased):
    // "harbour_guard" makes no second HARBOUR_GUARD.
    [Fact]
    public void NewFormationNameTakenInAnotherCaseIsRefused()
    {
        const string Main = EditScene + "m_edit_ui/m_main/";
        string output = GameDriver.RunPlayer(Start + OpenEditor + "tap " + Main + "m_new_button\nframes 10\n" +
            "tap " + Main + "m_new_formation_input\ntype harbour_guard\nkey Return\nframes 5\nscreen " + EditScene + "m_edit_ui/m_message\n" +
            "tap " + Main + "m_bg/m_event\nframes 10\ntap " + Main + "m_load_button\nframes 10\nscreen " + Main + "m_formation_list\n", null, "--editor");

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_message \"既に同じフォーメーション名が存在します\"", output);
        Assert.Single(Regex.Matches(output, "m_txt \"HARBOUR_GUARD\""));
    }

    // Deleting a formation keeps the attack and defence marks on formations that are there (the marked one
    // deleted, its mark goes to the first), and the last formation left is not deleted.
    [Fact]
    public void DeletedFormationsMarksStayOnTheFormationsLeftAndTheLastIsKept()
    {
        const string Main = EditScene + "m_edit_ui/m_main/";
        const string Delete = "tap " + Main + "m_delete_button\nframes 10\n";
        string output;
        try
        {
            output = GameDriver.RunPlayer(Start + OpenEditor + "tap " + Main + "m_load_button\nframes 10\ntap " + Main + "m_search_input\ntype guard\nkey Return\nframes 10\n" +
                "tap " + Main + "m_formation_list/m_grid/edit_formation_part(Clone)/m_button\nframes 10\ntap " + Main + "m_mark_atk_button\nframes 5\n" +
                Delete + "tap " + Main + "m_dialog/m_ok_button\nframes 10\nscreen " + Main + "m_current_formation\n" +
                Delete + "screen " + EditScene + "m_edit_ui/m_message\nscreen " + Main + "m_current_formation\n", null, "--editor");
        }
        finally { RemoveWrittenOnStop(); }

        Assert.DoesNotContain("[Exception]", output);
        string[] screens = output.Split("> screen ");
        Assert.Matches("m_mark_atk\\s+m_mark_def\\s+m_txt \"CORAL_RAIDERS\"", screens[1]);
        Assert.Contains("m_message \"最後のフォーメーションは削除できません\"", screens[2]);
        Assert.Contains("m_txt \"CORAL_RAIDERS\"", screens[3]);
    }

    // Reload reads the tables again: the formation and the placement list are there as before. The formations
    // saved in the session are written to their files (the table's binary, the source) when the game stops.
    [Fact]
    public void ReloadKeepsTheTablesAndTheStopWritesTheSavedFormations()
    {
        const string Main = EditScene + "m_edit_ui/m_main/";
        string binary = Path.Combine(GameDriver.ProjectRoot, "Assets/Download/Data/GameConst/formation_data.txt");
        string output, written;
        try
        {
            output = GameDriver.RunPlayer(Start + OpenEditor + "tap " + Main + "m_save_button\nframes 10\n" +
                "tap " + Main + "m_reload_button\nframes 30\nscreen " + Main + "m_current_formation\n" +
                "tap " + EditScene + "_other_rtsarea_ocean_01_01_(Clone)/surface\nframes 10\nscreen " + Main + "m_placement_list\n", null, "--editor");
            written = File.Exists(binary) ? File.ReadAllText(binary) : "";
        }
        finally { RemoveWrittenOnStop(); }

        Assert.DoesNotContain("[Exception]", output);
        string reloaded = output.Substring(output.IndexOf("m_reload_button"));
        Assert.Contains("m_txt \"CORAL_RAIDERS\"", reloaded);
        Assert.Contains("m_txt \"escort_brig\"", reloaded);
        Assert.Contains("CORAL_RAIDERS", written);
        Assert.Contains("HARBOUR_GUARD", written);
    }

    // A ship's grid as the grid editor saves it and the battle reads it: the cells' kinds and passing come
    // back; a point finds its cell (none outside); the nearest cell and the neighbours leave out blocked ones.
    [Fact]
    public void ShipGridIsSavedReadAndFindsItsCells()
    {
        GameDriver.Start(GameDriver.TempProject(("Assets/Download/Data/Grid/.keep", "")));
        Application.isEditor = true;
        try
        {
            ShipGridData data = new ShipGridData();
            data.CreateCell(3, 3, 2f);
            ShipCell[] cells = (ShipCell[])data.GetCells();
            for (int i = 0; i < cells.Length; i++) cells[i].m_pass_flg = i != 4 && i != 1;
            cells[8].m_cell_type = ShipCellType.Ocean;
            data.m_ship_id = 2;
            GridDataManager.Clear();
            GridDataManager.UpdateGridData(7, data);
            GridDataManager.SaveGridData(7);
            GridDataManager.Clear();

            ShipGridData read = GridDataManager.GetGridData(7);
            Assert.Equal(2, read.m_ship_id);
            Assert.Equal(2f, read.m_cellSize);
            ShipGrid grid = new ShipGrid(new GameObject("grid_base").transform, read);
            Assert.False(grid.CanPassThrough(4));
            Assert.True(grid.IsOcean(8));
            Assert.True(grid.IsShip(0));

            Assert.Equal(5, grid.GetCellIndex(new Vector3(5f, 0f, 3f)));
            Assert.Equal(-1, grid.GetCellIndex(new Vector3(7f, 0f, 3f)));
            Assert.Equal(5, grid.GetNearestCellIndex(new Vector3(2.2f, 0f, 2.2f)));
            int[] around = new int[ShipGrid.NEIGHBOR_CELL_COUNT];
            grid.GetPassNeighborCellIdx(ref around, 4);
            Assert.Equal(new[] { 0, -1, 2, 3, 5, 6, 7, 8 }, around);
        }
        finally
        {
            Application.isEditor = false;
            GridDataManager.Clear();
        }
    }

    // A ship's own grid, as its level row names it, under its model: the parts on the model stand on deck
    // cells and, put on the ship, close them to the crews' paths; the corners at its far end are sea and closed; a
    // part off the grid is refused (no cell is closed).
    [Fact]
    public void PartsOnAShipFollowItsGrid()
    {
        string row = File.ReadAllLines(Path.Combine(GameDriver.ProjectRoot, "Assets/Download/Data/Tables/ClShipLevelData.txt")).First(l => l.StartsWith("1\t1\t"));
        GameDriver.Start();
        Application.isEditor = true;
        try
        {
            GridDataManager.Clear();
            ShipGridData data = GridDataManager.GetGridData(int.Parse(row.Split('\t')[7]));
            Ship ship = new GameObject("ship").AddComponent<Ship>();
            GameObject model = (GameObject)Object.Instantiate(ResourceLoader.Load(ShipBase.GetMdlPath("_ship_sloop_01_")));
            model.transform.parent = ship.transform;
            ship.transform.position = new Vector3(30f, 0f, 10f);
            Transform grid_base = ShipGrid.CreateGirdBaseNode(ship.transform, model.transform.Find("_grid_"), data.m_numberOfColumns, data.m_numberOfRows, data.m_cellSize);
            ship.Grid = new ShipGrid(grid_base, data);
            ((GameObject)Object.Instantiate(Resources.Load("Prefabs/PathFinder"))).GetComponent<PathFinder>().Setup(ship.Grid);
            ShipGrid grid = ship.Grid;

            foreach (string part in new[] { "_base_broken_01_/_baseobjroot_01_/_baseobj_01_", "_shipobj_01_", "_shipobj_02_", "_basecannon_01_" })
            {
                Vector3 at = model.transform.Find(part).position;
                int cell = grid.GetCellIndex(at);
                Assert.True(cell >= 0 && grid.IsShip(cell) && grid.CanPassThrough(cell), part);
                ship.UpdatePathGridSolidity(at, 1, 1, true);
                Assert.False(grid.CanPassThrough(cell), part);
            }
            int corner = grid.GetCellIndex(ship.transform.position + new Vector3(2f, 0f, 4f));
            Assert.True(grid.IsOcean(corner));
            Assert.False(grid.CanPassThrough(corner));
            int closed = Enumerable.Range(0, grid.CellCount).Count(i => !grid.CanPassThrough(i));
            ship.UpdatePathGridSolidity(ship.transform.position + new Vector3(0f, 0f, 8f), 1, 1, true);
            Assert.Equal(closed, Enumerable.Range(0, grid.CellCount).Count(i => !grid.CanPassThrough(i)));
        }
        finally
        {
            Application.isEditor = false;
            GridDataManager.Clear();
        }
    }

    // What the editor writes to the project when it stops after a save (the formation files of the makers'
    // tools), taken away again.
    static void RemoveWrittenOnStop()
    {
        foreach (string dir in new[] { "Assets/Download/Data/GameConst", "Assets/Editor/Convert" })
            if (Directory.Exists(Path.Combine(GameDriver.ProjectRoot, dir))) Directory.Delete(Path.Combine(GameDriver.ProjectRoot, dir), true);
        foreach (string file in new[] { "tools/Convert/Tool/csv/formation_id_map.csv", "server/svtool/convert/in/formation_data.csv" })
            File.Delete(Path.Combine(GameDriver.ProjectRoot, file));
    }

    // A player's data after a first start, with the server's state changed as given.
    static string Prepared(System.Action<JsonNode> change)
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer(Start, data);
        JsonNode state = GameDriver.ServerState(data);
        change(state);
        File.WriteAllText(Path.Combine(data, "server_state.json"), state.ToJsonString());
        return data;
    }

    static void AddShip(JsonNode state, long key, int shipId, int x, int z, int placement, int level = 1)
    {
        JsonNode ship = ShipOf(state, 1001).DeepClone();
        ship["key"] = key;
        ship["ship_id"] = shipId;
        ship["pos_x"] = x;
        ship["pos_y"] = z;
        ship["placement_id"] = placement;
        ship["level"] = level;
        state["Ships"].AsArray().Add(ship);
    }

    static JsonNode ShipOf(JsonNode state, long key)
    {
        return state["Ships"].AsArray().First(s => (long)s["key"] == key);
    }

    static string Place(string data, long key)
    {
        JsonNode ship = ShipOf(GameDriver.ServerState(data), key);
        return ship["pos_x"] + "," + ship["pos_y"];
    }
}

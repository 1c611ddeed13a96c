using System;
using System.Collections.Generic;
using Xunit;

public class TableTests
{
    // The table rules the jobs rest on: records are found by their key columns (id / id_1,id_2 /
    // id,level), a nested column fills the nested record, a repeated key is an error, and a level
    // past the last one finds nothing (the upgrade windows ask for level + 1 to see a building is at
    // its top).
    [Fact]
    public void RecordsAreFoundByTheirKeyColumnsAndNoLevelPastTheLast()
    {
        var levels = DataTableLoader.ParseTable(typeof(BtlShipPlacementData),
            "# placements\nid\tlevel\tcode_name\tship_place_one.ship_id\n7\t1\tfirst\t2\n7\t2\tsecond\t3\n");
        var voices = DataTableLoader.ParseTable(typeof(VoiceData), "id_1\tid_2\tsound_name\n1\t2\tV12\n2\t1\tV21\n");
        DataTableManager.AddData(typeof(BtlShipPlacementData), levels);
        DataTableManager.AddData(typeof(VoiceData), voices);
        try
        {
            Assert.Equal("second", DataTableManager.GetLevelData<BtlShipPlacementData>(7, 2).code_name);
            Assert.Equal(3, DataTableManager.GetLevelData<BtlShipPlacementData>(7, 2).ship_place_one.ship_id);
            Assert.Null(DataTableManager.GetLevelData<BtlShipPlacementData>(7, 3));
            Assert.Equal("V12", DataTableManager.GetData<VoiceData>(1, 2).sound_name);
            Assert.Equal("V21", DataTableManager.GetData<VoiceData>(2, 1).sound_name);
            Assert.Throws<FormatException>(() => DataTableLoader.ParseTable(typeof(VoiceData), "id_1\tid_2\n1\t2\n1\t2\n"));
        }
        finally
        {
            DataTableManager.RemoveData(typeof(BtlShipPlacementData), levels);
            DataTableManager.RemoveData(typeof(VoiceData), voices);
        }
    }
}

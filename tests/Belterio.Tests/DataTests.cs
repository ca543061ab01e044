/*
 * Checks two data paths: fgCSVReader's callback for each record, and GameData's JsonUtility round
 * trip with its key lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : World
{
    [Fact] // J98
    public void CsvReaderCallsBackOncePerRecordWithQuotedFields()
    {
        var lines = new List<string>();
        fgCSVReader.ReadLineDelegate read = (i, fields) => lines.Add(i + ":" + string.Join("|", fields));
        // Quoted fields keep their commas and turn doubled quotes into one; \r\n and \n both end a
        // record, a trailing newline adds none, and numbering restarts at 0 on each load.
        fgCSVReader.LoadFromString("a,\"b,\"\"c\"\"\"\r\n1,2\n", read);
        fgCSVReader.LoadFromString("L1U1,add\nL1U2,\"sub, tract\"", read);
        Assert.Equal(new[] { "0:a|b,\"c\"", "1:1|2", "0:L1U1|add", "1:L1U2|sub, tract" }, lines);
    }

    [Fact] // J10
    public void GameDataRoundTripsAndChecksCharacterThenSessionKeys()
    {
        var data = new GameData();
        data.characterData.Keys.Add("isJetpackUnlocked");
        data.characterData.inventoryData.itemIDs.Add("Chair");
        data.gameSessionDatas.Add(new GameSessionData { sessionName = "M1", missionSpecificKeys = { "door" }, PlayerPosition = new Vector3(1, 2, 3) });
        var loaded = JsonUtility.FromJson<GameData>(JsonUtility.ToJson(data));
        // A new GameData already lists Bookcase, so Chair comes second.
        Assert.Equal(new[] { "Bookcase", "Chair" }, loaded.characterData.inventoryData.itemIDs);
        Assert.Equal(new Vector3(1, 2, 3), loaded.gameSessionDatas[0].PlayerPosition);
        // currentGameSessionData comes back null; ContainsKey finds character keys, and mission
        // keys only once a current session is set.
        Assert.Null(loaded.currentGameSessionData);
        Assert.True(loaded.ContainsKey("isJetpackUnlocked"));
        Assert.False(loaded.ContainsKey("door"));
        loaded.currentGameSessionData = loaded.gameSessionDatas[0];
        Assert.True(loaded.ContainsKey("door"));
    }
}

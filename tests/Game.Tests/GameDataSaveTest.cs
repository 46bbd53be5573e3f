using System.IO;
using Xunit;

/// <summary>
/// The name entry screen saves the agent name with GameDataManager.SetAgentName; GameDataManager
/// writes itself through ElletecXMLSerializer to GameDataManager.xml in persistentDataPath.
/// </summary>
public class GameDataSaveTest : EngineTest
{
    [Fact]
    public void AgentNameIsWrittenToTheSaveAndReadBackOnTheNextLaunch()
    {
        Assert.Null(ElletecXMLSerializer.DeserializeFromXML<GameDataManager>(dataPath, "GameDataManager.xml"));

        GameDataManager.Instance.SetAgentName("AGENT X");
        GameDataManager.Instance.SetCurrentEpisode(3);

        Assert.Contains("<agentName>AGENT X</agentName>", File.ReadAllText(Path.Combine(dataPath, "GameDataManager.xml")));
        GameDataManager saved = ElletecXMLSerializer.DeserializeFromXML<GameDataManager>(dataPath, "GameDataManager.xml");
        Assert.Equal("AGENT X", saved.GetAgentName());
        Assert.Equal(3, saved.lastEpisodePlayed);

        RestartProgram();
        Assert.Equal("AGENT X", GameDataManager.Instance.GetAgentName());

        GameDataManager.ClearGameData();
        Assert.Null(ElletecXMLSerializer.DeserializeFromXML<GameDataManager>(dataPath, "GameDataManager.xml"));
    }
}

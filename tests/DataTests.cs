using Xunit;

public class DataTests
{
    [Fact]
    public void TablesReadTheShippedCsvThroughTheirGetters()
    {
        TestGame.Boot();

        Assert.Equal(5, ModelData.Instance.GetDataRow());
        Assert.Equal("Hero1", ModelData.Instance.GetPrefabName(101));
        Assert.Equal("Start", LocalizationData.Instance.GetText(LanguageType.English, "Start"));
        Assert.Equal("", LocalizationData.Instance.GetText(LanguageType.English, "NoSuchKey"));
    }

    [Fact]
    public void PlayerDataIsSavedAndReadBackByTheNextLaunch()
    {
        string folder = TestGame.Boot();
        int energy = PlayerData.Instance.GetPropNum(PropType.Energy);
        PlayerData.Instance.AddPropNum(PropType.Energy, 1234);
        PlayerData.Instance.SetUIGuideFirstStarGameState(true);
        PlayerData.Instance.SetCharacterPopLevel(101, 2, 3);
        PlayerData.Instance.SaveData();

        TestGame.Boot(folder);

        Assert.Equal(energy + 1234, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.True(PlayerData.Instance.GetUIGuideFirstStarGameState());
        Assert.Equal(3, PlayerData.Instance.GetCharacterPopLevel(101, 2));
        Assert.Equal(0, PlayerData.Instance.GetCharacterPopLevel(101, 1));
    }

    [Fact]
    public void AUnitIdNamesItsBuildingSlotAndLevel()
    {
        TestGame.Boot();

        PlayerData.Instance.SetBuildingUnitItemState(213);

        Assert.Equal(213, PlayerData.Instance.GetBuildingUnitItemState(2)[1]);
        Assert.Equal(2, Util.GetBuildingIndexByUnitId(213));
        Assert.Equal(1, Util.GetUnitIndex(213));
        Assert.Equal(3, Util.GetUnitLevel(213));
    }
}

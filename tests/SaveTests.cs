/*
 * Round-trips one SaveData through SaveLoad.Save and SaveLoad.Load on a temporary file, then
 * checks that the pilot, skill, plane and wallet fields come back unchanged.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
	[Fact]
	public void SaveThenLoadKeepsPilotsPlanesAndWallet()
	{
		string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		SaveData data = new SaveData();
		data.selectedPilot = 2;
		data.rob_level = 4;
		data.rob_Skill1Points = 3;
		data.planeStats = new List<PlaneStats> { new PlaneStats { type = PlaneType.CYCLONE, level = 3, speed = 42f } };
		data.wallet = new Currency { goldCoins = 7, silverCoins = 120 };

		SaveLoad.Save(file, data);
		SaveData loaded = SaveLoad.Load(file);
		File.Delete(file);

		Assert.Equal(2, loaded.selectedPilot);
		Assert.Equal(4, loaded.rob_level);
		Assert.Equal(3, loaded.rob_Skill1Points);
		Assert.Equal(PlaneType.CYCLONE, loaded.planeStats[0].type);
		Assert.Equal(42f, loaded.planeStats[0].speed);
		Assert.Equal(120, loaded.wallet.silverCoins);
		Assert.Equal(7, loaded.wallet.goldCoins);
	}
}

/*
 * Drives the game through the Play helper with scripted click, wait and trigger commands. It then
 * checks the menu's contracts, shops, balances, player level and social reports by reading scene
 * objects, PlayerPrefs, save files and the debug log. A second Play given the first one's Folder
 * restarts the game over the same saves, which is how restore and on-start behaviour is checked.
 * Tests share static engine state such as Engine.CurrentScene, PlayerPrefs and the social local
 * user, so the order of steps inside a test matters, and Play turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Bigfoot;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Opens the first contract, starts it, then fires the drop-area trigger once for each of the
	/// three boxes and clicks the won menu, with waits letting time pass in between. Callers append
	/// more commands after a leading newline because Do splits on '\n'.
	/// </summary>
	const string WinFirst = "click Mission(Clone)#1\nclick Play\nwait 0.1\ntrigger DropArea(Clone) Box(Clone)#1\n"
		+ "trigger DropArea(Clone) Box(Clone)#2\ntrigger DropArea(Clone) Box(Clone)#3\nclick WonMenu\nwait 0.1";

	/// <summary>
	/// Counts literal occurrences of text in the whole log; Regex.Escape stops characters such as
	/// '.' or '(' from acting as pattern syntax.
	/// </summary>
	static int Count(Play play, string text) {
		return Regex.Matches(play.Log, Regex.Escape(text)).Count;
	}

	/// <summary>
	/// Reads the contracts in the child order of the Missions object, so index 0 is the first
	/// button; tests that take Contracts()[0] or now[2] rely on that order.
	/// </summary>
	static MissionDTO[] Contracts() {
		return Play.Find("Missions").GetComponentsInChildren<MissionButton>().Select(b => b.Dto).ToArray();
	}

	/// <summary>
	/// Save path of contract slot i in this play's folder, for example Folder + "/mission0" for the
	/// first slot.
	/// </summary>
	static string MissionFile(Play play, int i) {
		return play.Folder + "/mission" + i;
	}

	/// <summary>Saves contract i as won at the given time, as a won contract comes back to the menu.</summary>
	static void SaveWon(Play play, int i, DateTime startingTime) {
		// The slot file must exist: the loader gives null for a missing file, and the next line
		// would then throw. The edit only shows in a Play started afterwards on the same folder.
		MissionDTO dto = Serializer.LoadSerializableObjectFromFile<MissionDTO>(MissionFile(play, i));
		dto.LevelWon = true;
		dto.StartingTime = startingTime;
		Serializer.SaveSerializableObjectToFile(dto, MissionFile(play, i));
	}

	[Fact]
	public void Job01_SplashFadesTheLogoThenOpensTheMenu() {
		// An empty command string replaces the default wait 3.1, so timing starts from zero.
		var play = new Play("");
		play.Do("wait 1.2");
		Assert.True(Play.Get<TweenAlpha>("CompanyLogo").value < 1);
		// At 2.9 s the scene is still Splash, and by 3.1 s it is Menu, which is why the default
		// start waits 3.1.
		play.Do("wait 1.7");
		Assert.Equal("Splash", Engine.CurrentScene);
		play.Do("wait 0.2");
		Assert.Equal("Menu", Engine.CurrentScene);
	}

	[Fact]
	public void Job02_MenuMakesTheFirstContractsAndRestoresThem() {
		var first = new Play();
		MissionDTO[] made = Contracts();
		Assert.Equal(new[] { 0, 1, 2 }, made.Select(d => d.LevelNumber));
		Assert.All(Enumerable.Range(0, 3), i => Assert.True(File.Exists(MissionFile(first, i))));
		// Restarting on the first folder reloads the saved slots; level numbers and spawn
		// positions must match those made on the first start.
		new Play("wait 3.1", first.Folder);
		MissionDTO[] restored = Contracts();
		Assert.Equal(made.Select(d => d.LevelNumber), restored.Select(d => d.LevelNumber));
		Assert.Equal(made.Select(d => d.SpawnPosition), restored.Select(d => d.SpawnPosition));
	}

	[Fact]
	public void Job03_ContractDetailsShowStepsRewardsAndRequiredVehicle() {
		var play = new Play();
		play.Do("click Mission(Clone)#1");
		// Contract 1 has one step, pays 5 coins and 1500 cash, and needs nothing, so Play is
		// enabled. Contract 2 has two steps and shows RequiredLabel with Play disabled.
		Assert.Equal(1, Play.Find("Steps").transform.childCount);
		Assert.Equal("5", Play.Text("CoinAmount"));
		Assert.Equal("1500", Play.Text("CashAmount"));
		Assert.True(Play.Get<Collider>("Play").enabled);
		Assert.False(Play.Shown("RequiredLabel"));
		play.Do("click ObjectivesClose\nclick Mission(Clone)#2");
		Assert.Equal(2, Play.Find("Steps").transform.childCount);
		Assert.False(Play.Get<UIButton>("Play").isEnabled);
		Assert.True(Play.Shown("RequiredLabel"));
	}

	[Fact]
	public void Job04_PlayLoadsTheContractsSceneWithItsSettings() {
		new Play("wait 3.1\nclick Mission(Clone)#1\nclick Play\nwait 0.1");
		// Contract level 0 loads scene Level1, and its DTO is the one GameController holds.
		Assert.Equal("Level1", Engine.CurrentScene);
		Assert.Equal(0, GameController.Instance._dto.LevelNumber);
	}

	[Fact]
	public void Job14_WonContractWaitsThenPaysAndIsReplaced() {
		var play = new Play();
		play.Do(WinFirst);
		Assert.True(Play.Get<MissionButton>("Mission(Clone)#1").Dto.LevelWon);
		// Either string is accepted because a second boundary may pass between winning and reading
		// the label.
		Assert.Contains(Play.Text("Mission(Clone)#1"), new[] { "01:00", "00:59" });
		// After 61 s the wait is over: the rewards are paid into PlayerPrefs and shown, and the
		// won slot is refilled. Levels are sorted because the new contract's button position isn't
		// asserted.
		play.Do("wait 61");
		Assert.Equal(5, PlayerPrefs.GetInt("Coins", 0));
		Assert.Equal(1500, PlayerPrefs.GetInt("Cash", 0));
		Assert.Equal(new[] { "1500", "5", "1200" }, new[] { "ContractCash", "ContractCoins", "ContractXp" }.Select(Play.Text));
		Assert.Equal(new[] { 1, 2, 3 }, Contracts().Select(d => d.LevelNumber).OrderBy(n => n));
	}

	[Fact]
	public void Job15_SpeedUpPaysTheCoinPriceAndCompletesTheContract() {
		var play = new Play();
		play.Do(WinFirst + "\nclick Mission(Clone)#1");
		Assert.Equal("10", Play.Text("SpeedUpPrice"));
		// With no coins the purchase is refused, so the balance stays 0 and level 0 is still
		// first.
		play.Do("click SpeedUpBuy");
		Assert.Equal(0, PlayerPrefs.GetInt("Coins", 0));
		Assert.Equal(0, Contracts()[0].LevelNumber);
		// A 50-coin store purchase funds the retry, which costs 10 and pays the contract's 5-coin
		// reward (50 - 10 + 5 = 45), replacing level 0 with level 3.
		BFStoreEvents.ItemPurchaseSucceed(new Item { Quantity = 50 });
		play.Do("click SpeedUpBuy");
		Assert.Equal(50 - 10 + 5, PlayerPrefs.GetInt("Coins", 0));
		Assert.Contains(3, Contracts().Select(d => d.LevelNumber));
		Assert.DoesNotContain(0, Contracts().Select(d => d.LevelNumber));
	}

	[Fact]
	public void Job16_VehicleShopBrowsesAndBuysWithCashOrCoins() {
		var play = new Play("wait 3.1\nclick Shop\nwait 0.1\nclick ShopPrev");
		GameObject shop = Play.Find("VehicleShop(Clone)");
		// After one ShopPrev the LOADER is shown, with no Buy_LOADER button.
		Assert.True(Play.Shown("Vehicle_LOADER"));
		Assert.False(Play.Shown("Buy_LOADER"));
		play.Do("click ShopNext\nclick Buy_STEAMROLLER\nwait 0.3");
		Assert.True(Play.Shown("Vehicle_STEAMROLLER"));
		// Without cash the NotEnough warning fades in and no vehicle is recorded.
		Assert.True(Play.Get<TweenAlpha>("NotEnough_STEAMROLLER").value > 0);
		Assert.Equal(0, PlayerPrefs.GetInt("VehicleSTEAMROLLER", 0));
		// CashBalanceChanged adds to the balance; buying from 1500 leaves 500, so the STEAMROLLER
		// costs 1000.
		GameEvents.CashBalanceChanged(1500);
		play.Do("click Buy_STEAMROLLER");
		Assert.Equal(500, PlayerPrefs.GetInt("Cash", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("VehicleSTEAMROLLER", 0));
		Assert.False(Play.Shown("Buy_STEAMROLLER"));
		// Ten store coins buy the EXCAVATOR and leave 0, so it is priced in coins.
		BFStoreEvents.ItemPurchaseSucceed(new Item { Quantity = 10 });
		play.Do("click ShopNext\nclick ShopNext\nclick Buy_EXCAVATOR");
		Assert.Equal(0, PlayerPrefs.GetInt("Coins", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("VehicleEXCAVATOR", 0));
		play.Do("click ShopNext\nclick ShopNext");
		Assert.True(Play.Shown("Vehicle_CRANE"));
		// Closing and reopening keeps the last vehicle shown and reuses the one shop object.
		play.Do("click ShopPrev\nclick ShopClose\nclick Shop");
		Assert.True(Play.Shown("Vehicle_EXCAVATOR"));
		Assert.Same(shop, Play.Find("VehicleShop(Clone)"));
		Assert.Single(Engine.Objects, o => o.name == "VehicleShop(Clone)");
	}

	[Fact]
	public void Job17_CoinShopBrowsesWithinItsPacks() {
		var play = new Play("wait 3.1\nclick CoinShopButton\nwait 0.1\nclick CoinsPrev");
		GameObject shop = Play.Find("CoinShop(Clone)");
		Assert.True(Play.Shown("Coins_100"));
		play.Do("click CoinsNext\nclick CoinsNext\nclick CoinsNext");
		// Only the current pack's label is present, so three steps on from Coins_100 leave just
		// Coins_1200. A reopen plus CoinsPrev gives Coins_500, so the position survives closing.
		Assert.Equal(new[] { "Coins_1200" }, shop.GetComponentsInChildren<UILabel>().Select(l => l.name));
		play.Do("click CoinsClose\nclick CoinShopButton\nclick CoinsPrev");
		Assert.Equal(new[] { "Coins_500" }, shop.GetComponentsInChildren<UILabel>().Select(l => l.name));
		Assert.Same(shop, Play.Find("CoinShop(Clone)"));
	}

	[Fact]
	public void Job18_BalancesAreKeptFormattedAndReported() {
		var play = new Play();
		// Coins are formatted with thousands separators. Cash also adds to TotalCash, which is
		// sent as a leaderboard score.
		GameEvents.CoinBalanceChanged(1500);
		GameEvents.CashBalanceChanged(2500);
		Assert.Equal("1,500", InventoryController.Instance.Coins);
		Assert.Equal(2500, PlayerPrefs.GetInt("TotalCash", 0));
		Assert.Contains("Social: score 2500 on leaderboard", play.Log);
		new Play("wait 3.1", play.Folder);
		Assert.Equal("2,500", InventoryController.Instance.Cash);
		// The restart kept 1500 coins, so a 100-coin purchase shows 1,600.
		BFStoreEvents.ItemPurchaseSucceed(new Item { Quantity = 100 });
		Assert.Equal("1,600", InventoryController.Instance.Coins);
	}

	[Fact]
	public void Job19_XpRaisesThePlayerLevelAndScalesNewContracts() {
		var play = new Play();
		// 1000 xp reaches level 2 and reports JUNIOR. After 5000 more, deleting slot 0 makes the
		// restart generate level 3 with 30 minutes and 210, against 10 and 270 at player level 1.
		UserLevelEvents.XpWon(1000);
		Assert.Equal(2, PlayerPrefs.GetInt("UL_CurrentLevel", 1));
		Assert.Contains("Social: achievement ACHIEVEMENT_ID_JUNIOR 100%", play.Log);
		UserLevelEvents.XpWon(5000);
		File.Delete(MissionFile(play, 0));
		new Play("wait 3.1", play.Folder);
		MissionDTO made = Contracts().Single(d => d.LevelNumber == 3);
		Assert.Equal(30, made.MinutesToCompletion);
		Assert.Equal(210, made.TimeToDoTheTask);
	}

	[Fact]
	public void Job20_AchievementsAreReportedOnceWhenSignedIn() {
		var play = new Play();
		Assert.Contains("Social: signed in", play.Log);
		GameEvents.VehicleBought(MissionType.CRANE);
		Assert.Equal(1, PlayerPrefs.GetInt("AchievACHIEVEMENT_ID_DOCKER", 0));
		// A second crane purchase does not report DOCKER again; 10000 coins reports DIRECTOR once.
		GameEvents.VehicleBought(MissionType.CRANE);
		Assert.Equal(1, Count(play, "Social: achievement ACHIEVEMENT_ID_DOCKER 100%"));
		GameEvents.CoinBalanceChanged(10000);
		Assert.Equal(1, Count(play, "Social: achievement ACHIEVEMENT_ID_DIRECTOR 100%"));
	}

	[Fact]
	public void GeneratedContractsKeepTheLevelOneRangesAndFreeSpawnPoints() {
		new Play();
		MissionDTO[] first = Contracts();
		Assert.Equal(new[] { 0, 1, 2 }, first.Select(d => d.LevelNumber));
		Assert.Equal(new[] { 5, 8, 12 }, first.Select(d => d.CoinReward));
		Assert.Equal(new[] { 1500, 2500, 4000 }, first.Select(d => d.CashReward));
		// Each pass completes the first contract, and the replacement, level n, appears at index
		// 2; sixty passes reach level 62.
		for (int n = 3; n < 63; n++) {
			MapEvents.MissionCompleted(Contracts()[0]);
			MissionDTO[] now = Contracts();
			Assert.Equal(3, now.Select(d => d.SpawnPosition).Distinct().Count());
			MissionDTO made = now[2];
			Assert.Equal(n, made.LevelNumber);
			Assert.InRange(made.Steps.Length, 1, 2);
			// Level-1 contracts keep fixed time, minutes, cash and xp, with coins 1 to 3 and step
			// amounts from the per-vehicle sets below. A crane step puts the contract in Level2.
			Assert.Equal((270f, 10, 1000, 500), (made.TimeToDoTheTask, made.MinutesToCompletion, made.CashReward, made.Xp));
			Assert.InRange(made.CoinReward, 1, 3);
			foreach (Step step in made.Steps) {
				int[] amounts = step.TypeVehicle switch {
					MissionType.LOADER => new[] { 1, 2 },
					MissionType.MIXER => new[] { 400, 800 },
					MissionType.STEAMROLLER => new[] { 2, 3, 4 },
					MissionType.EXCAVATOR => new[] { 100, 200 },
					MissionType.CRANE => new[] { 1 },
					_ => new int[0]
				};
				Assert.Contains(step.Amount, amounts);
				if (step.TypeVehicle == MissionType.CRANE) {
					Assert.Equal("Level2", made.SceneName);
				}
			}
		}
		// The last contract made, level 62, is saved in slot file mission2 under
		// Application.persistentDataPath.
		Assert.Equal(62, Serializer.LoadSerializableObjectFromFile<MissionDTO>(Application.persistentDataPath + "/mission2").LevelNumber);
	}

	[Fact]
	public void WonContractWhoseWaitIsOverPaysOnStart() {
		var play = new Play();
		// Won two minutes ago, past its wait, so the next start pays 5 coins and refills the slot
		// with level 3. The three save files still hold distinct spawn positions.
		SaveWon(play, 0, DateTime.Now.AddMinutes(-2));
		new Play("wait 3.1", play.Folder);
		Assert.Equal(5, PlayerPrefs.GetInt("Coins", 0));
		Assert.Equal("1500", Play.Text("ContractCash"));
		Assert.Equal(new[] { 1, 2, 3 }, Contracts().Select(d => d.LevelNumber).OrderBy(n => n));
		Assert.Equal(3, Enumerable.Range(0, 3).Select(i => Serializer.LoadSerializableObjectFromFile<MissionDTO>(MissionFile(play, i)).SpawnPosition).Distinct().Count());
	}

	[Fact]
	public void CoinTiersAreReportedOnceAndOnlyToSignedInPlayers() {
		var play = new Play();
		GameEvents.CoinBalanceChanged(25000);
		// Dropping and raising the balance does not report MANAGER a second time; COIN_KING is
		// reported once, and no DIRECTOR report appears in this play.
		GameEvents.CoinBalanceChanged(1);
		Assert.Equal(1, Count(play, "Social: achievement ACHIEVEMENT_ID_MANAGER 100%"));
		GameEvents.CoinBalanceChanged(25000);
		Assert.Equal(1, Count(play, "Social: achievement ACHIEVEMENT_ID_COIN_KING 100%"));
		Assert.Equal(0, Count(play, "ACHIEVEMENT_ID_DIRECTOR"));
		var unsigned = new Play();
		((LocalUser)Social.localUser).authenticated = false;
		// With the local user unauthenticated, a crane purchase reports nothing and stores no
		// DOCKER flag.
		GameEvents.VehicleBought(MissionType.CRANE);
		Assert.DoesNotContain("Social: achievement", unsigned.Log);
		Assert.Equal(0, PlayerPrefs.GetInt("AchievACHIEVEMENT_ID_DOCKER", 0));
	}

	[Fact]
	public void BuyItemChecksTheFloatPriceAndChargesItsWholePart() {
		var play = new Play("wait 3.1\nclick Shop\nwait 0.1\nclick ShopNext");
		Play.Get<BuyItem>("Buy_STEAMROLLER").Price = 999.5f;
		// 999 cash against a price of 999.5 is refused. One more makes 1000, and the buy charges
		// the whole part 999, leaving 1.
		GameEvents.CashBalanceChanged(999);
		play.Do("click Buy_STEAMROLLER");
		Assert.True(Play.Get<TweenAlpha>("NotEnough_STEAMROLLER").enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("VehicleSTEAMROLLER", 0));
		GameEvents.CashBalanceChanged(1);
		play.Do("click Buy_STEAMROLLER");
		Assert.Equal(1, PlayerPrefs.GetInt("VehicleSTEAMROLLER", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("Cash", 0));
	}

	[Fact]
	public void SpeedUpPriceCountsMinutesAndSixSecondSteps() {
		var play = new Play();
		// Slot 2 won 27 s ago gives a speed-up price of 18 coins.
		SaveWon(play, 2, DateTime.Now.AddSeconds(-27));
		new Play("wait 3.1\nclick Mission(Clone)#3", play.Folder);
		Assert.Equal("18", Play.Text("SpeedUpPrice"));
	}

	[Fact]
	public void PlayerLevelThresholdsCarryXpAndReportEachLevel() {
		var play = new Play();
		// 999 xp stays at level 1 and one more reaches 2. Adding 5000 climbs to level 4 with no xp
		// left, reporting MID and MIDDLE_PLUS.
		UserLevelEvents.XpWon(999);
		Assert.Equal(1, PlayerPrefs.GetInt("UL_CurrentLevel", 1));
		UserLevelEvents.XpWon(1);
		Assert.Equal(2, PlayerPrefs.GetInt("UL_CurrentLevel", 1));
		UserLevelEvents.XpWon(5000);
		Assert.Equal(4, PlayerPrefs.GetInt("UL_CurrentLevel", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("UL_CurrentXp", 0));
		Assert.Contains("Social: achievement ACHIEVEMENT_ID_MID 100%", play.Log);
		Assert.Contains("Social: achievement ACHIEVEMENT_ID_MIDDLE_PLUS 100%", play.Log);
	}

	[Fact]
	public void SerializerGivesNullForAMissingFile() {
		// A fresh GUID under the temp folder names a missing file, and the loader returns null
		// instead of throwing.
		Assert.Null(Serializer.LoadSerializableObjectFromFile<MissionDTO>(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
	}
}

/*
 * Loads each XML config, copies it through ISerializable by hand, and compares the item lists
 * field by field. Also checks lookup through the suit flag helper.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

public class ConfigListTests : GameTest
{
	/// <summary>
	/// Fills a SerializationInfo with GetObjectData, then rebuilds the config through its
	/// (SerializationInfo, StreamingContext) constructor. Activator finds that constructor only if
	/// it is public.
	/// </summary>
	static T RoundTrip<T>(T config) where T : ISerializable
	{
		SerializationInfo info = new SerializationInfo(typeof(T), new FormatterConverter());
		StreamingContext context = new StreamingContext(StreamingContextStates.All);
		config.GetObjectData(info, context);
		return (T)Activator.CreateInstance(typeof(T), info, context);
	}

	/// <summary>
	/// Counts must match and items are paired by index, so item order has to survive; only public
	/// fields are compared.
	/// </summary>
	static void AssertSameItems(IList expected, IList actual)
	{
		Assert.Equal(expected.Count, actual.Count);
		for (int i = 0; i < expected.Count; i++)
		{
			foreach (FieldInfo field in expected[i].GetType().GetFields())
			{
				Assert.Equal(field.GetValue(expected[i]), field.GetValue(actual[i]));
			}
		}
	}

	static void AssertRoundTrips<T>(T config, Func<T, IList> items) where T : ISerializable
	{
		// An empty list would pass the comparison trivially, so each config must load items.
		Assert.NotEmpty(items(config));
		AssertSameItems(items(config), items(RoundTrip(config)));
	}

	[Fact]
	public void EachConfigLoadsItsXmlAndSurvivesTheBinaryRoundTrip()
	{
		// Spot checks: the first pack has order 1, the second has none and a sale price of 1500.
		PackConfig packs = PackConfig.LoadInstance();
		Assert.Equal(1, packs.items[0].order);
		Assert.Null(packs.items[1].order);
		Assert.Equal(1500, packs.items[1].salePrice);
		Assert.Equal(RewardType.CONSUMABLE, PackPartConfig.LoadInstance().items[1].rewardType);
		Assert.Equal(SuitPieceType.CHEST, SuitConfig.LoadInstance().items[1].pieceType);

		AssertRoundTrips(packs, c => c.items);
		AssertRoundTrips(PackPartConfig.LoadInstance(), c => c.items);
		AssertRoundTrips(RegionsConfig.LoadInstance(), c => c.items);
		AssertRoundTrips(SuitConfig.LoadInstance(), c => c.items);
		AssertRoundTrips(SuitFlagsConfig.LoadInstance(), c => c.items);
		AssertRoundTrips(StorylineConfig.LoadInstance(), c => c.items);
		AssertRoundTrips(SpeakerConfig.LoadInstance(), c => c.items);
		AssertRoundTrips(RegionFlagsConfig.LoadInstance(), c => c.items);
		AssertRoundTrips(RegionPreloadImagesConfig.LoadInstance(), c => c.items);
	}

	[Fact]
	public void SuitFlagsAreFoundThroughTheHelperSingleton()
	{
		Assert.Equal("flag_uk", SuitFlagHelper.Config.items.Find(f => f.id == "flag_uk").id);
		Assert.Null(SuitFlagHelper.Config.items.Find(f => f.id == "flag_none"));
	}
}

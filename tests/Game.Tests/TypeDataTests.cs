/*
 * Checks TypeData's generic enum helpers against StatusType: name lookup, name parsing,
 * number-to-value mapping and the member count.
 */
using Xunit;

public class TypeDataTests
{
	[Fact]
	public void ChecksParsesAndCountsEnumValues()
	{
		Assert.True(TypeData.ContainsKey<TypeData.StatusType>("ATK"));
		// The lowercase name fails, so key lookup is expected to be case-sensitive.
		Assert.False(TypeData.ContainsKey<TypeData.StatusType>("atk"));
		Assert.Equal(TypeData.StatusType.DEF, TypeData.KeyToType<TypeData.StatusType>("DEF"));
		Assert.Equal(TypeData.StatusType.SPD, TypeData.NoToType<TypeData.StatusType>(3));
		Assert.Equal(4, TypeData.GetTypeNum<TypeData.StatusType>());
	}
}

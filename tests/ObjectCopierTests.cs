/*
 * Checks that ObjectCopier.Clone returns a separate deep copy of a Row, with its own list and
 * equal values, and throws ArgumentException for a LevelExpInfo.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class ObjectCopierTests
{
	[Serializable]
	class Row
	{
		public int Level;
		public List<string> Names = new List<string>();
	}

	[Fact]
	public void CloneGivesAnEqualSeparateDeepCopy()
	{
		var source = new Row { Level = 4 };
		source.Names.Add("a");
		var copy = ObjectCopier.Clone(source);
		Assert.NotSame(source, copy);
		Assert.NotSame(source.Names, copy.Names);
		Assert.Equal(4, copy.Level);
		Assert.Equal(new[] { "a" }, copy.Names);
		// The source must still hold one name after the copy grows, so the list was not shared.
		copy.Names.Add("b");
		Assert.Single(source.Names);

		Assert.Throws<ArgumentException>(() => ObjectCopier.Clone(new LevelExpInfo()));
	}
}

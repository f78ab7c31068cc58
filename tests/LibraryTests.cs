/*
 * Checks that LambdaComparer sorts by its delegate, here longest word first.
 */
using System.Collections.Generic;
using Ferr;
using Xunit;

public class LibraryTests
{
	[Fact]
	public void LambdaComparerOrdersByItsDelegate()
	{
		List<string> words = new List<string> { "ccc", "a", "bb" };
		words.Sort(new LambdaComparer<string>((x, y) => y.Length - x.Length));
		Assert.Equal(new[] { "ccc", "bb", "a" }, words);
	}
}

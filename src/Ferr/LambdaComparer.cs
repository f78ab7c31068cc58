/*
 * Adapts a two-argument delegate to IComparer, so sorting code can take a lambda.
 */
using System;
using System.Collections.Generic;

namespace Ferr
{
	public class LambdaComparer<T> : IComparer<T>
	{
		private readonly Func<T, T, int> func;
		public LambdaComparer(Func<T, T, int> comparerFunc) {
            func = comparerFunc;
        }
		
		/// <summary>
		/// The result's sign follows the delegate; a null delegate throws here, not in the
		/// constructor.
		/// </summary>
		public int Compare(T x, T y) {
			return func(x,y);
	    }
	}
}

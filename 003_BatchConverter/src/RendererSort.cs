/*
 * Orders renderers by Name with the default comparer, for non-generic sorts.
 */
using System.Collections;
using System.Collections.Generic;

using ZaltaRen;

namespace BatchConverter
{
	/// <summary>
	/// Sorts renderers by name
	/// </summary>
	public class RendererSort : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			var rendererX = x as ISfRenderer;
			var rendererY = y as ISfRenderer;
			// A pair where either side is not a renderer counts as equal.
			if(rendererX == null || rendererY == null)
			{
				return 0;
			}
			return System.Collections.Comparer.Default.Compare(rendererX.Name, rendererY.Name);
		}
	}
}

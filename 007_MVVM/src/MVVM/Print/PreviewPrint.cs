namespace MVVM.Print
{
	// Named by the `using static` lines of PATRaport2.Sections.cs; none of its members is used there.
	internal static class PreviewPrint
	{
		/// <summary>
		/// Declares no members, so it contributes only a type name.
		/// </summary>
		internal static class ComperaisonResultsInRanges
		{
		}
	}
}

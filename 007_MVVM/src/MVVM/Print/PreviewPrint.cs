namespace MVVM.Print
{
	// Named by the `using static` lines of the PATRaport2 piece in Telbetor_PAT2; none of its members is used there.
	internal static class PreviewPrint
	{
		internal static class ComperaisonResultsInRanges
		{
		}
	}
}

// Stand-in for the Visual Studio modeling SDK (not available here): its assembly is CLS compliant, as the DSL's
// [CLSCompliant(true)] classes expect of it.
[assembly: System.CLSCompliant(true)]

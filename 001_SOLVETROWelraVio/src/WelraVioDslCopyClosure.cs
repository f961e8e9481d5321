using System;
using Microsoft.VisualStudio.Modeling;

namespace SOLVETRO.WelraVio
{
	/// <summary>
    /// Walker
    /// </summary>
    [CLSCompliant(true)]
    public class WelraVioCopyClosureBase : Microsoft.VisualStudio.Modeling.CopyClosureFilter, Microsoft.VisualStudio.Modeling.IElementVisitorFilter
    {
    }
	
	/// <summary>
    /// DSL extensibility notification stub for IElementVisitorFilter interface. This is
    /// a stub implementation of a CLSCompliant(true) interface which overrides the default
    /// CLSCompliant(false) behavior of domain extension classes.
    /// </summary>
	[CLSCompliant(true)]
    public class WelraVioCopyClosure : WelraVioCopyClosureBase, IElementVisitorFilter
    {
    }
}

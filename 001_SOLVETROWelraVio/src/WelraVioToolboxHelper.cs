using System;
using System.Resources;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace SOLVETRO.WelraVio
{
    /// <summary>
    ///  Class implements membership in the
    /// DslModeling designer extensibility mechanism.
    /// The basic role is to return valid ModelingToolboxItem values.
    /// </summary>
    public class WelraVioToolboxHelper : WelraVioToolboxHelperBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// If serviceProvider is null
        public WelraVioToolboxHelper(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
    }
}

// Stand-in for the Visual Studio modeling SDK (not available here): serializers of node and image shapes.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    using System;
    using System.Collections.Generic;
    using Microsoft.VisualStudio.Modeling;

    public class ImageShapeSerializer : DomainClassXmlSerializer
    {
    }

    public class NodeShapeSerializer : DomainClassXmlSerializer
    {
    }
}

// Stand-in for the Visual Studio modeling SDK's validation part (not available here): the attributes that mark
// validation methods and the context they log to.
namespace Microsoft.VisualStudio.Modeling.Validation
{
    using System;

    public enum ValidationState
    {
        Disabled,
        Enabled,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ValidationStateAttribute : Attribute
    {
        public ValidationStateAttribute(ValidationState state)
        {
            this.State = state;
        }

        public ValidationState State { get; private set; }
    }

    [Flags]
    public enum ValidationCategories
    {
        Load = 1,
        Save = 2,
        Menu = 4,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ValidationMethodAttribute : Attribute
    {
        public ValidationMethodAttribute(ValidationCategories categories)
        {
            this.Categories = categories;
        }

        public ValidationCategories Categories { get; private set; }
    }

    public class ValidationContext
    {
        public void LogError(string description, string code, params ModelElement[] elements)
        {
        }
    }
}

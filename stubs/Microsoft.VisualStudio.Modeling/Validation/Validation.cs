// Stand-in for the Visual Studio modeling SDK's validation part (not available here): the attributes that mark
// validation methods, the context they log to, and a controller that calls them as the designer does.
namespace Microsoft.VisualStudio.Modeling.Validation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;

    public enum ValidationState
    {
        Enabled,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ValidationStateAttribute : Attribute
    {
        public ValidationStateAttribute(ValidationState state)
        {
        }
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

    /// <summary>An error a validation pass logged.</summary>
    public class ValidationMessage
    {
        internal ValidationMessage(string description, string code)
        {
            this.Description = description;
            this.Code = code;
        }

        public string Description { get; private set; }
        public string Code { get; private set; }
    }

    /// <summary>The context of one validation pass: the errors logged to it.</summary>
    public class ValidationContext
    {
        private readonly List<ValidationMessage> errors = new List<ValidationMessage>();

        public ReadOnlyCollection<ValidationMessage> Errors { get { return this.errors.AsReadOnly(); } }

        public void LogError(string description, string code, params ModelElement[] elements)
        {
            this.errors.Add(new ValidationMessage(description, code));
        }
    }

    /// <summary>
    /// Runs validation as the designer does on load, save and from its menu: on each element whose class carries
    /// [ValidationState] (Enabled, the only state), every [ValidationMethod] method (of its class or a base) whose categories meet the requested ones is called
    /// with one context.
    /// </summary>
    public class ValidationController
    {
        public ValidationContext Validate(Store store, ValidationCategories categories)
        {
            if (store == null) throw new ArgumentNullException("store");
            ValidationContext context = new ValidationContext();
            foreach (ModelElement element in store.ElementDirectory.AllElements)
            {
                if (!Attribute.IsDefined(element.GetType(), typeof(ValidationStateAttribute), true)) continue;
                for (Type type = element.GetType(); type != null; type = type.BaseType)
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        ValidationMethodAttribute attribute = (ValidationMethodAttribute)Attribute.GetCustomAttribute(method, typeof(ValidationMethodAttribute), false);
                        if (attribute == null || (attribute.Categories & categories) == 0) continue;
                        try
                        {
                            method.Invoke(element, new object[] { context });
                        }
                        catch (TargetInvocationException ex)
                        {
                            throw ex.InnerException;
                        }
                    }
                }
            }
            return context;
        }
    }
}

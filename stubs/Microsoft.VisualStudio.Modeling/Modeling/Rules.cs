// Stand-in for the Visual Studio modeling SDK (not available here): rules. The store creates the rule types a domain
// model lists and, on each change, queues the enabled rules whose RuleOn type matches the changed element until the
// top-level transaction commits (the DSL's rules all fire then).
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Collections.Generic;

    /// <summary>When a rule fires.</summary>
    public enum TimeToFire
    {
        /// <summary>
        /// Only TopLevelCommit is defined in this stub; the SDK's TimeToFire also has Inline and
        /// LocalCommit.
        /// </summary>
        TopLevelCommit,
    }

    /// <summary>Names the class a rule reacts to, when it fires and whether it starts disabled.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RuleOnAttribute : Attribute
    {
        public RuleOnAttribute(Type typeRuleOn)
        {
            this.TypeRuleOn = typeRuleOn;
        }

        public Type TypeRuleOn { get; private set; }
        public TimeToFire FireTime { get; set; }
        public int Priority { get; set; }
        public bool InitiallyDisabled { get; set; }
    }

    /// <summary>Base of all rules.</summary>
    public abstract class Rule
    {
    }

    public abstract class AddRule : Rule
    {
        public virtual void ElementAdded(ElementAddedEventArgs e)
        {
        }
    }

    public abstract class ChangeRule : Rule
    {
        public virtual void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
        }
    }

    public abstract class RolePlayerChangeRule : Rule
    {
        public virtual void RolePlayerChanged(RolePlayerChangedEventArgs e)
        {
        }
    }

    public class ElementAddedEventArgs : EventArgs
    {
        public ElementAddedEventArgs(ModelElement modelElement)
        {
            this.ModelElement = modelElement;
        }

        public ModelElement ModelElement { get; private set; }
    }

    public class ElementPropertyChangedEventArgs : EventArgs
    {
        public ElementPropertyChangedEventArgs(ModelElement modelElement, DomainPropertyInfo domainProperty)
        {
            this.ModelElement = modelElement;
            this.DomainProperty = domainProperty;
        }

        public ModelElement ModelElement { get; private set; }
        public DomainPropertyInfo DomainProperty { get; private set; }
    }

    public class RolePlayerChangedEventArgs : EventArgs
    {
        public RolePlayerChangedEventArgs(ElementLink elementLink, ModelElement newRolePlayer)
        {
            this.ElementLink = elementLink;
            this.NewRolePlayer = newRolePlayer;
        }

        public ElementLink ElementLink { get; private set; }
        public ModelElement NewRolePlayer { get; private set; }
    }

    /// <summary>The rules of a store, and which of them are enabled.</summary>
    public class RuleManager
    {
        private readonly Store store;
        private readonly List<KeyValuePair<Rule, RuleOnAttribute>> rules = new List<KeyValuePair<Rule, RuleOnAttribute>>();
        private readonly HashSet<Type> disabled = new HashSet<Type>();

        internal RuleManager(Store store)
        {
            this.store = store;
        }

        public void EnableRule(Type ruleType)
        {
            this.disabled.Remove(ruleType);
        }

        public void DisableRule(Type ruleType)
        {
            this.disabled.Add(ruleType);
        }

        /// <summary>Creates one instance of a rule type; an InitiallyDisabled rule stays off until EnableRule.</summary>
        internal void Register(Type ruleType)
        {
            Rule rule = (Rule)Activator.CreateInstance(ruleType, true);
            foreach (RuleOnAttribute on in ruleType.GetCustomAttributes(typeof(RuleOnAttribute), false))
            {
                this.rules.Add(new KeyValuePair<Rule, RuleOnAttribute>(rule, on));
                if (on.InitiallyDisabled) this.disabled.Add(ruleType);
            }
        }

        internal void RaiseElementAdded(ModelElement element)
        {
            ElementAddedEventArgs e = new ElementAddedEventArgs(element);
            this.Raise<AddRule>(element, delegate(AddRule rule) { rule.ElementAdded(e); });
        }

        internal void RaisePropertyChanged(ModelElement element, DomainPropertyInfo property)
        {
            ElementPropertyChangedEventArgs e = new ElementPropertyChangedEventArgs(element, property);
            this.Raise<ChangeRule>(element, delegate(ChangeRule rule) { rule.ElementPropertyChanged(e); });
        }

        internal void RaiseRolePlayerChanged(ElementLink link, ModelElement newRolePlayer)
        {
            RolePlayerChangedEventArgs e = new RolePlayerChangedEventArgs(link, newRolePlayer);
            this.Raise<RolePlayerChangeRule>(link, delegate(RolePlayerChangeRule rule) { rule.RolePlayerChanged(e); });
        }

        private void Raise<TRule>(ModelElement element, Action<TRule> fire)
            where TRule : Rule
        {
            if (this.store.Undoing) return;
            foreach (KeyValuePair<Rule, RuleOnAttribute> entry in this.rules)
            {
                TRule rule = entry.Key as TRule;
                if (rule == null || this.disabled.Contains(rule.GetType()) || !entry.Value.TypeRuleOn.IsInstanceOfType(element))
                    continue;
                // FireTime is never read here, so every matching rule is queued for the top-level
                // commit, unlike the SDK, which runs Inline rules at the change itself and
                // LocalCommit rules when the current transaction commits.
                this.store.TransactionManager.CurrentTransaction.TopLevelTransaction.QueueRule(entry.Value.Priority, delegate { fire(rule); });
            }
        }
    }
}

// Stand-in for the Visual Studio modeling SDK (not available here): transactions. Every change to a store is made in
// one; a rollback undoes the transaction's changes, and the top-level commit fires the rules queued for it.
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>Opens transactions on a store and knows the innermost open one.</summary>
    public class TransactionManager
    {
        private readonly Store store;

        internal TransactionManager(Store store)
        {
            this.store = store;
        }

        /// <summary>The innermost open transaction, or null.</summary>
        public Transaction CurrentTransaction { get; internal set; }

        public Transaction BeginTransaction(string description)
        {
            return this.BeginTransaction(description, false);
        }

        /// <summary>Opens a transaction, nested in the current one if there is one; isSerializing marks a load or save.</summary>
        public Transaction BeginTransaction(string description, bool isSerializing)
        {
            Transaction transaction = new Transaction(this.store, this.CurrentTransaction, isSerializing);
            this.CurrentTransaction = transaction;
            return transaction;
        }
    }

    /// <summary>A unit of change: committed, or rolled back when disposed uncommitted.</summary>
    public class Transaction : IDisposable
    {
        private readonly Store store;
        private readonly Transaction parent;
        private readonly List<Action> undoLog = new List<Action>();
        private readonly List<KeyValuePair<int, Action>> pendingRules = new List<KeyValuePair<int, Action>>();
        private readonly TransactionContext context = new TransactionContext();

        /// <summary>True for a transaction opened to load or save.</summary>
        internal readonly bool IsSerializing;

        internal Transaction(Store store, Transaction parent, bool isSerializing)
        {
            this.store = store;
            this.parent = parent;
            this.IsSerializing = isSerializing;
            this.IsActive = true;
        }

        public bool IsActive { get; private set; }

        public Transaction TopLevelTransaction
        {
            get { return this.parent == null ? this : this.parent.TopLevelTransaction; }
        }

        public TransactionContext Context { get { return this.context; } }

        internal void RecordUndo(Action undo)
        {
            this.undoLog.Add(undo);
        }

        /// <summary>Queues a rule to fire when this (top-level) transaction commits.</summary>
        internal void QueueRule(int priority, Action fire)
        {
            this.pendingRules.Add(new KeyValuePair<int, Action>(priority, fire));
        }

        /// <summary>Commits: a nested transaction hands its changes to its parent; the top-level one first fires the queued rules (lowest priority first, rounds until none is left).</summary>
        public void Commit()
        {
            this.CheckCurrent();
            if (this.parent == null)
            {
                while (this.pendingRules.Count > 0)
                {
                    KeyValuePair<int, Action>[] round = this.pendingRules.OrderBy(rule => rule.Key).ToArray();
                    this.pendingRules.Clear();
                    foreach (KeyValuePair<int, Action> rule in round)
                        rule.Value();
                }
            }
            else
            {
                this.parent.undoLog.AddRange(this.undoLog);
            }
            this.End();
        }

        /// <summary>Undoes this transaction's changes, newest first.</summary>
        public void Rollback()
        {
            this.CheckCurrent();
            bool wasUndoing = this.store.Undoing;
            this.store.Undoing = true;
            try
            {
                for (int i = this.undoLog.Count - 1; i >= 0; i--)
                    this.undoLog[i]();
            }
            finally
            {
                this.store.Undoing = wasUndoing;
                this.undoLog.Clear();
                this.pendingRules.Clear();
                this.End();
            }
        }

        public void Dispose()
        {
            if (this.IsActive)
                this.Rollback();
        }

        private void CheckCurrent()
        {
            if (!this.IsActive || this.store.TransactionManager.CurrentTransaction != this)
                throw new InvalidOperationException("Only the innermost open transaction can be committed or rolled back.");
        }

        private void End()
        {
            this.IsActive = false;
            this.store.TransactionManager.CurrentTransaction = this.parent;
        }
    }

    /// <summary>Information that callers attach to a transaction.</summary>
    public class TransactionContext
    {
        private readonly Dictionary<object, object> contextInfo = new Dictionary<object, object>();

        public IDictionary<object, object> ContextInfo { get { return this.contextInfo; } }
    }
}

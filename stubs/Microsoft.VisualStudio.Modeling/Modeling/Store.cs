// Stand-in for the Visual Studio modeling SDK (not available here): the store that holds the loaded domain models,
// the model elements and links, and the transactions and rules that act on them.
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>Holds the domain models loaded into it and the elements created in it.</summary>
    public class Store : IDisposable
    {
        private readonly List<DomainModel> domainModels = new List<DomainModel>();
        private readonly Partition defaultPartition;
        private readonly DomainDataDirectory domainDataDirectory;
        private readonly ElementDirectory elementDirectory = new ElementDirectory();
        private readonly ElementFactory elementFactory;
        private readonly RuleManager ruleManager;
        private readonly TransactionManager transactionManager;

        /// <summary>True while a transaction is rolled back: changes are then neither recorded nor notified.</summary>
        internal bool Undoing;

        public Store(IServiceProvider serviceProvider, params Type[] domainModelTypes)
        {
            this.domainDataDirectory = new DomainDataDirectory(this);
            this.defaultPartition = new Partition(this);
            this.elementFactory = new ElementFactory(this);
            this.ruleManager = new RuleManager(this);
            this.transactionManager = new TransactionManager(this);
            if (domainModelTypes != null)
            {
                this.LoadDomainModels(domainModelTypes);
            }
        }

        public Partition DefaultPartition { get { return this.defaultPartition; } }
        public ElementFactory ElementFactory { get { return this.elementFactory; } }
        public RuleManager RuleManager { get { return this.ruleManager; } }
        public TransactionManager TransactionManager { get { return this.transactionManager; } }
        public ElementDirectory ElementDirectory { get { return this.elementDirectory; } }
        internal DomainDataDirectory DomainDataDirectory { get { return this.domainDataDirectory; } }

        /// <summary>The domain models loaded so far, dependencies first.</summary>
        internal IList<DomainModel> DomainModels { get { return this.domainModels; } }

        public bool InSerializationTransaction
        {
            get
            {
                Transaction current = this.transactionManager.CurrentTransaction;
                return current != null && current.TopLevelTransaction.IsSerializing;
            }
        }

        public Partition DefaultPartitionForClass(Guid domainClassId)
        {
            return this.defaultPartition;
        }

        /// <summary>Loads each domain model (after the models it depends on) and registers its classes, relationships, properties and rules.</summary>
        public void LoadDomainModels(params Type[] domainModelTypes)
        {
            if (domainModelTypes == null) throw new ArgumentNullException("domainModelTypes");
            foreach (Type domainModelType in domainModelTypes)
            {
                this.LoadDomainModel(domainModelType);
            }
        }

        private void LoadDomainModel(Type domainModelType)
        {
            if (this.domainModels.Exists(loaded => loaded.GetType() == domainModelType))
                return;
            foreach (DependsOnDomainModelAttribute dependency in domainModelType.GetCustomAttributes(typeof(DependsOnDomainModelAttribute), false))
            {
                this.LoadDomainModel(dependency.ExtendedDomainModelType);
            }
            DomainModel domainModel = (DomainModel)Activator.CreateInstance(domainModelType, this);
            this.domainModels.Add(domainModel);
            this.domainDataDirectory.Add(domainModel);
        }

        /// <summary>Throws unless a transaction is open (or a rollback is running).</summary>
        internal void CheckInTransaction()
        {
            if (!this.Undoing && this.transactionManager.CurrentTransaction == null)
                throw new InvalidOperationException("The store can be changed only inside a transaction.");
        }

        /// <summary>Records how to undo a change in the current transaction.</summary>
        internal void RecordUndo(Action undo)
        {
            if (this.Undoing) return;
            this.CheckInTransaction();
            this.transactionManager.CurrentTransaction.RecordUndo(undo);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A part of the store; this stand-in has one, the default partition.</summary>
    public class Partition
    {
        internal Partition(Store store)
        {
            this.Store = store;
        }

        public Store Store { get; private set; }

        public DomainDataDirectory DomainDataDirectory { get { return this.Store.DomainDataDirectory; } }
    }

    /// <summary>All live elements (and links) of a store, in creation order, with lookup by Id.</summary>
    public class ElementDirectory
    {
        private readonly List<ModelElement> elements = new List<ModelElement>();
        private readonly Dictionary<Guid, ModelElement> byId = new Dictionary<Guid, ModelElement>();

        internal ElementDirectory()
        {
        }

        /// <summary>A snapshot of the live elements.</summary>
        public ReadOnlyCollection<ModelElement> AllElements
        {
            get { return new ReadOnlyCollection<ModelElement>(this.elements.ToArray()); }
        }

        /// <summary>The live element with this Id, or null.</summary>
        public ModelElement GetElement(Guid id)
        {
            ModelElement element;
            return this.byId.TryGetValue(id, out element) ? element : null;
        }

        internal void Add(ModelElement element)
        {
            if (this.byId.ContainsKey(element.Id))
                throw new InvalidOperationException(string.Format("An element with Id {0} is already in the store.", element.Id));
            this.byId.Add(element.Id, element);
            this.elements.Add(element);
        }

        internal void Insert(int index, ModelElement element)
        {
            this.byId.Add(element.Id, element);
            this.elements.Insert(index, element);
        }

        /// <summary>Removes the element and gives the position it had.</summary>
        internal int Remove(ModelElement element)
        {
            this.byId.Remove(element.Id);
            int index = this.elements.IndexOf(element);
            this.elements.RemoveAt(index);
            return index;
        }
    }

    /// <summary>Creates elements through the domain model that defines their class.</summary>
    public class ElementFactory
    {
        /// <summary>The property Id under which a PropertyAssignment gives a new element its Id.</summary>
        public static readonly Guid IdPropertyAssignment = new Guid("2fb5d1b4-3a0e-4c4e-9a53-7d0c5e1b6a01");

        private readonly Store store;

        internal ElementFactory(Store store)
        {
            this.store = store;
        }

        public ModelElement CreateElement(Guid domainClassId)
        {
            DomainClassInfo domainClass = this.store.DomainDataDirectory.GetDomainClass(domainClassId);
            return domainClass.DomainModel.DomainModelInstance.CreateElement(this.store.DefaultPartition, domainClass.ImplementationClass, null);
        }
    }
}

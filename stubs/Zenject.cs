// Stand-in for Zenject (served by no registry here): a small working DI container with only the
// members this project and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface IFactory<TParam1, TValue>
    {
        TValue Create(TParam1 param);
    }

    /// <summary>
    /// This stub allows the attribute only on fields and methods, and gives it only Optional;
    /// Zenject also allows it on constructors, properties and parameters, and gives it an Id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
        public bool Optional;
    }

    public class BindingId
    {
        public object Identifier;
    }

    public class InjectContext
    {
        public BindingId BindingId = new BindingId();

        public BindingId GetBindingId()
        {
            return BindingId;
        }
    }

    public abstract class Installer<TDerived> where TDerived : Installer<TDerived>, new()
    {
        protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();

        public static void Install(DiContainer container)
        {
            Installer<TDerived> installer = new TDerived();
            installer.Container = container;
            installer.InstallBindings();
        }
    }

    public abstract class FactoryBase
    {
        internal Func<object[], object> Method;
    }

    public class Factory<TValue> : FactoryBase
    {
        public TValue Create()
        {
            return (TValue)Method(new object[0]);
        }
    }

    public class Factory<TParam1, TValue> : FactoryBase, IFactory<TParam1, TValue>
    {
        public TValue Create(TParam1 param)
        {
            return (TValue)Method(new object[] { param });
        }
    }

    /// <summary>
    /// One bind statement: its contract types, what builds them, and when they are seen.
    /// </summary>
    public class Binding
    {
        internal List<Type> Contracts;
        internal Type Concrete;
        internal Type InjectedInto;
        internal bool Single;
        internal object Instance;

        public Binding To<TConcrete>()
        {
            Concrete = typeof(TConcrete);
            return this;
        }

        public Binding AsSingle()
        {
            Single = true;
            return this;
        }

        public Binding WhenInjectedInto<T>()
        {
            InjectedInto = typeof(T);
            return this;
        }

        /// <summary>
        /// Returns nothing in this stub, so no further binder call can follow it; Zenject's
        /// FromInstance returns a binder for scope and conditions.
        /// </summary>
        public void FromInstance(object instance)
        {
            Instance = instance;
        }
    }

    public class FactoryBinder<TParam1, TValue>
    {
        private DiContainer container;
        private Binding binding;
        private FactoryBase factory;

        internal FactoryBinder(DiContainer container, Binding binding, FactoryBase factory)
        {
            this.container = container;
            this.binding = binding;
            this.factory = factory;
        }

        /// <summary>
        /// Create builds a new TValue, its arguments going to constructor parameters of their type.
        /// </summary>
        public Binding FromNew()
        {
            factory.Method = args => container.Instantiate(typeof(TValue), args);
            return binding;
        }

        public void FromFactory<TSub>() where TSub : IFactory<TParam1, TValue>
        {
            factory.Method = args => container.Resolve<TSub>().Create((TParam1)args[0]);
        }
    }

    public class DiContainer
    {
        private List<Binding> bindings = new List<Binding>();
        // AsSingle gives one instance per concrete type, shared by every binding of that type.
        private Dictionary<Type, object> singles = new Dictionary<Type, object>();

        public Binding Bind<T>()
        {
            return Bind(typeof(T), new List<Type> { typeof(T) });
        }

        public Binding BindInterfacesTo<T>()
        {
            return Bind(typeof(T), typeof(T).GetInterfaces().ToList());
        }

        public Binding BindInterfacesAndSelfTo<T>()
        {
            return Bind(typeof(T), typeof(T).GetInterfaces().Append(typeof(T)).ToList());
        }

        private Binding Bind(Type concrete, List<Type> contracts)
        {
            Binding binding = new Binding { Concrete = concrete, Contracts = contracts };
            bindings.Add(binding);
            return binding;
        }

        public FactoryBinder<object, TValue> BindFactory<TValue, TFactory>() where TFactory : Factory<TValue>, new()
        {
            return BindFactory<object, TValue>(Bind<TFactory>(), new TFactory());
        }

        public FactoryBinder<TParam1, TValue> BindFactory<TParam1, TValue, TFactory>() where TFactory : Factory<TParam1, TValue>, new()
        {
            return BindFactory<TParam1, TValue>(Bind<TFactory>(), new TFactory());
        }

        private FactoryBinder<TParam1, TValue> BindFactory<TParam1, TValue>(Binding binding, FactoryBase factory)
        {
            binding.FromInstance(factory);
            return new FactoryBinder<TParam1, TValue>(this, binding, factory);
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T), null, false);
        }

        public List<T> ResolveAll<T>()
        {
            return ResolveAll(typeof(T), null).Cast<T>().ToList();
        }

        /// <summary>
        /// Fills the [Inject] fields and methods of an object, private ones too.
        /// </summary>
        public void Inject(object target)
        {
            Type type = target.GetType();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (FieldInfo field in type.GetFields(flags))
            {
                InjectAttribute inject = field.GetCustomAttribute<InjectAttribute>();
                if (inject != null)
                {
                    field.SetValue(target, Resolve(field.FieldType, type, inject.Optional));
                }
            }
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                InjectAttribute inject = method.GetCustomAttribute<InjectAttribute>();
                if (inject != null)
                {
                    method.Invoke(target, method.GetParameters().Select(p => Resolve(p.ParameterType, type, inject.Optional)).ToArray());
                }
            }
        }

        /// <summary>
        /// Builds a type through its one constructor, public or not; an argument of a parameter's
        /// type goes to that parameter, the rest are resolved.
        /// </summary>
        internal object Instantiate(Type type, params object[] args)
        {
            ConstructorInfo constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Single();
            object[] values = constructor.GetParameters()
                .Select(p => args.FirstOrDefault(p.ParameterType.IsInstanceOfType) ?? Resolve(p.ParameterType, type, false))
                .ToArray();
            object instance = constructor.Invoke(values);
            Inject(instance);
            return instance;
        }

        /// <summary>
        /// A List of T, when nothing binds the list itself, holds every instance bound to T, in
        /// binding order.
        /// </summary>
        private object Resolve(Type type, Type injectedInto, bool optional)
        {
            if (type == typeof(DiContainer))
            {
                return this;
            }
            List<object> found = ResolveAll(type, injectedInto);
            if (found.Count == 1)
            {
                return found[0];
            }
            if (found.Count == 0 && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                found = ResolveAll(type.GetGenericArguments()[0], injectedInto);
                if (found.Count > 0)
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    found.ForEach(item => list.Add(item));
                    return list;
                }
            }
            if (optional && found.Count == 0)
            {
                return null;
            }
            // This stub throws InvalidOperationException where Zenject throws its own
            // ZenjectException.
            throw new InvalidOperationException(string.Format("Unable to resolve one {0} for {1}: {2} bound", type, injectedInto, found.Count));
        }

        private List<object> ResolveAll(Type type, Type injectedInto)
        {
            // WhenInjectedInto matches only the exact type here; Zenject's condition also accepts
            // types derived from T.
            return bindings.Where(b => b.Contracts.Contains(type) && (b.InjectedInto == null || b.InjectedInto == injectedInto))
                           .Select(GetInstance)
                           .ToList();
        }

        private object GetInstance(Binding binding)
        {
            if (binding.Instance != null)
            {
                return binding.Instance;
            }
            if (!binding.Single)
            {
                return Instantiate(binding.Concrete);
            }
            object instance;
            if (!singles.TryGetValue(binding.Concrete, out instance))
            {
                instance = Instantiate(binding.Concrete);
                singles.Add(binding.Concrete, instance);
            }
            return instance;
        }
    }
}

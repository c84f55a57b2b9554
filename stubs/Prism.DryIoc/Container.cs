// Stand-in for the DryIoc and Prism.Ioc packages, which the NuGet registry here does not serve:
// a container that builds a class through its constructor, handing itself in as IContainer and
// its registered singletons by type, and names views for navigation.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;

namespace DryIoc
{
    public interface IContainer
    {
        T Resolve<T>();
    }

    public class Container : IContainer, IContainerProvider, IContainerRegistry
    {
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly Dictionary<string, Type> _navigationTargets = new Dictionary<string, Type>();

        public Container()
        {
            RegisterInstance<IContainer>(this);
        }

        public void RegisterInstance<T>(T instance)
        {
            _singletons[typeof(T)] = instance;
        }

        public void RegisterForNavigation<TView>()
        {
            _navigationTargets[typeof(TView).Name] = typeof(TView);
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        /// <summary>
        /// Builds the view registered for navigation under this name.
        /// </summary>
        public object Resolve(string navigationName)
        {
            return Resolve(_navigationTargets[navigationName]);
        }

        private object Resolve(Type type)
        {
            if (_singletons.TryGetValue(type, out object instance))
                return instance;
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        T Resolve<T>();
    }

    public interface IContainerRegistry
    {
        /// <summary>
        /// Registers the view under its class name, the name that RequestNavigate takes.
        /// </summary>
        void RegisterForNavigation<TView>();
    }
}

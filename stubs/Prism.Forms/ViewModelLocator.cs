// Stand-in for Prism.Forms: ViewModelLocator (the AutowireViewModel attached property) and
// ViewModelLocationProvider (which view model type belongs to a view, and how it is created).
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        /// <summary>
        /// True binds a view model at once; null (not set) lets navigation bind one when it creates
        /// the page; false leaves the BindingContext alone.
        /// </summary>
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable)
        {
            return (bool?)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool? value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue == true)
                Autowire(bindable);
        }

        internal static void Autowire(object view)
        {
            ViewModelLocationProvider.AutoWireViewModelChanged(view,
                (v, viewModel) => ((BindableObject)v).BindingContext = viewModel);
        }
    }

    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<string, Type> _registrations = new Dictionary<string, Type>();
        private static Func<object, Type, object> _factory = (view, type) => Activator.CreateInstance(type);

        /// <summary>
        /// Maps a view (by its full type name) to a view model type, ahead of the naming convention.
        /// </summary>
        public static void Register(string viewTypeName, Type viewModelType)
        {
            _registrations[viewTypeName] = viewModelType;
        }

        /// <summary>
        /// Creates view models from the view and the view model type (the application hands this
        /// to its container).
        /// </summary>
        public static void SetDefaultViewModelFactory(Func<object, Type, object> factory)
        {
            _factory = factory;
        }

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType != null)
                setDataContextCallback(view, _factory(view, viewModelType));
        }

        /// <summary>
        /// The registered type, else by convention X.Views.FooView → X.ViewModels.FooViewModel and
        /// X.Views.FooPage → X.ViewModels.FooPageViewModel, in the view's assembly.
        /// </summary>
        public static Type GetViewModelType(Type viewType)
        {
            if (_registrations.TryGetValue(viewType.ToString(), out var registered))
                return registered;

            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.GetTypeInfo().Assembly.GetType(name);
        }
    }
}

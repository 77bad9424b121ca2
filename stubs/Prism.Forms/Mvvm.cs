// Stand-in for Prism.Core / Prism.Forms (Prism.Mvvm, Prism.Commands): not served by NuGet here.
// Only the members that SeldaLio calls, written from its callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Unity")]

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Views.X gets ViewModels.XViewModel as its BindingContext when AutowireViewModel is true.</summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((bool?)newValue == true && bindable is Page page) Autowire(page);
                });

        /// <summary>Builds a view model of the given type for the page; set by PrismApplication.</summary>
        public static Func<Type, Page, object> ViewModelFactory { get; set; }

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        static void Autowire(Page page)
        {
            var viewType = page.GetType();
            // Prism appends only Model when the view's name already ends in View, but this stub
            // always appends ViewModel.
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
            // Prism leaves the BindingContext unset when no such type exists, but this stub throws
            // instead.
            var viewModelType = viewType.Assembly.GetType(name)
                ?? throw new InvalidOperationException($"No view model {name} for {viewType.FullName}");
            page.BindingContext = ViewModelFactory(viewModelType, page);
        }
    }
}

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action _execute;
        Func<bool> _canExecute = () => true;

        public DelegateCommand(Action executeMethod)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute();

        /// <summary>Can execute while the property holds true; raises CanExecuteChanged when its owner reports it changed.</summary>
        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecute = canExecuteExpression.Compile();
            // Prism also follows property chains and raises CanExecuteChanged on the captured
            // synchronization context, but this stub watches one property of one owner and raises
            // on whatever thread reports the change.
            var property = (MemberExpression)canExecuteExpression.Body;
            var owner = (INotifyPropertyChanged)Expression.Lambda(property.Expression).Compile().DynamicInvoke();
            owner.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == property.Member.Name) CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            };
            return this;
        }

        public void Execute(object parameter) => _execute();
    }
}

namespace Prism.Services
{
    /// <summary>Injected and stored by some view models; none of its members is called.</summary>
    public interface IPageDialogService
    {
    }

    class PageDialogService : IPageDialogService
    {
    }
}

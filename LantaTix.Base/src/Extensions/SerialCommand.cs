using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LantaTix.Base.Extensions
{
    /// <summary>
    /// A command that runs its delegate one execution at a time: while one runs, further
    /// executions are ignored.
    /// </summary>
    public class SerialCommand : ICommand
    {
        private readonly Func<object, Task> _execute;
        private bool _isExecuting;

        public SerialCommand(Func<Task> execute) : this(_ => execute())
        {
        }

        public SerialCommand(Action execute) : this(_ =>
        {
            execute();
            return Task.CompletedTask;
        })
        {
        }

        protected SerialCommand(Func<object, Task> execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// CanExecute is always true, so this never fires.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public async void Execute(object parameter)
        {
            if (_isExecuting)
                return;

            _isExecuting = true;
            try
            {
                await _execute(parameter);
            }
            finally
            {
                _isExecuting = false;
            }
        }
    }

    /// <summary>
    /// A SerialCommand whose delegate takes the command parameter as T.
    /// </summary>
    public class SerialCommand<T> : SerialCommand
    {
        public SerialCommand(Func<T, Task> execute) : base(parameter => execute((T)parameter))
        {
        }

        public SerialCommand(Action<T> execute) : base(parameter =>
        {
            execute((T)parameter);
            return Task.CompletedTask;
        })
        {
        }
    }
}

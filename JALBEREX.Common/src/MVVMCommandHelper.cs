/*
 * Wraps synchronous, asynchronous and parameterized delegates into one private Command type and
 * records each in a lock-guarded list. The caller keeps the only strong reference, so commands the
 * view model drops can be collected and are pruned on the next refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.Common
{
    /// <summary>
    /// Builds the view model's commands and keeps a weak reference to each, so RefreshCanExecute
    /// can tell every one still in use to query CanExecute again.
    /// </summary>
    public class MVVMCommandHelper
    {
        /// <summary>
        /// Also serves as the lock object; every read or change of the list happens inside lock
        /// (commands).
        /// </summary>
        private readonly List<WeakReference<Command>> commands = new List<WeakReference<Command>>();

        public ICommand GetCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            // The action runs at once and a completed task stands for it, so all three overloads
            // share one Command type; the command parameter is ignored.
            return Add(new Command(param => { executeMethod(); return Task.CompletedTask; }, param => canExecuteMethod()));
        }

        public ICommand GetCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
        {
            return Add(new Command(param => executeMethod(), param => canExecuteMethod()));
        }

        public ICommand GetCommand(Func<object, Task> executeMethod, Func<object, bool> canExecuteMethod)
        {
            return Add(new Command(executeMethod, canExecuteMethod));
        }

        public void RefreshCanExecute()
        {
            var vivos = new List<Command>();
            lock (commands)
            {
                // Collected commands are removed first, so the list does not grow with dead
                // entries.
                commands.RemoveAll(reference => !reference.TryGetTarget(out _));
                foreach (var reference in commands)
                {
                    if (reference.TryGetTarget(out var command))
                    {
                        vivos.Add(command);
                    }
                }
            }
            // Handlers run after the lock is released, so another thread adding a command is not
            // kept waiting while they run.
            vivos.ForEach(command => command.RaiseCanExecuteChanged());
        }

        private ICommand Add(Command command)
        {
            lock (commands)
            {
                commands.Add(new WeakReference<Command>(command));
            }
            return command;
        }

        private class Command : ICommand
        {
            private readonly Func<object, Task> execute;
            private readonly Func<object, bool> canExecute;

            public Command(Func<object, Task> execute, Func<object, bool> canExecute)
            {
                this.execute = execute;
                this.canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter) => canExecute(parameter);

            public async void Execute(object parameter)
            {
                // CanExecute is checked again at call time. Because Execute is async void, an
                // exception from execute is not returned to the caller but raised on the captured
                // synchronization context.
                if (CanExecute(parameter))
                {
                    await execute(parameter);
                }
            }

            public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

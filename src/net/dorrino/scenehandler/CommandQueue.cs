/*
 * Keeps commands as task-returning delegates in a single first-in, first-out queue. Both Add
 * overloads wrap the command and return the queue, so calls chain straight into Execute. Execute
 * takes commands off the front in order and awaits each one, and a flag stops a second call from
 * starting a parallel run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace net.dorrino.scenehandler
{
    /// <summary>
    /// Runs its commands one after the other, awaiting each async one; commands added while it runs
    /// wait their turn.
    /// </summary>
    public class CommandQueue
    {
        private readonly Queue<Func<Task>> _commands = new Queue<Func<Task>>();
        private bool _running;

        public CommandQueue Add(ASyncCommand command)
        {
            _commands.Enqueue(() =>
            {
                command.Execute();
                return Task.CompletedTask;
            });
            return this;
        }

        public CommandQueue Add(AAsyncCommand command)
        {
            _commands.Enqueue(() => command.Execute(CancellationToken.None));
            return this;
        }

        public async void Execute()
        {
            // A call made while a run is in progress returns at once; its commands are already
            // queued, so the current loop picks them up.
            if (_running) return;
            _running = true;
            try
            {
                while (_commands.Count > 0)
                {
                    await _commands.Dequeue()();
                }
            }
            finally
            {
                // Reset in finally so that after a command throws, a later Execute can start
                // again; any commands still waiting remain queued.
                _running = false;
            }
        }
    }
}

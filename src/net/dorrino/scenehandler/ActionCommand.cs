/*
 * Wraps an Action as a synchronous command; the queue runs it when its turn comes.
 */
using System;

namespace net.dorrino.scenehandler
{
    public class ActionCommand : ASyncCommand
    {
        private readonly Action _action;

        public ActionCommand(Action action)
        {
            _action = action;
        }

        public override void Execute()
        {
            _action();
        }
    }
}

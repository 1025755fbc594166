namespace SyvaDex
{
    /// <summary>
    /// One step of a chain of tasks (the holdings tasks: validate, send, get): Handle does the
    /// step's work and passes the data on to the next step; a step that is cancelled drops the
    /// rest of the chain.
    /// </summary>
    public abstract class BaseHandler
    {
        protected BaseHandler nextHandler;

        protected BaseHandler()
        {
        }

        protected BaseHandler(BaseHandler handler)
        {
            nextHandler = handler;
        }

        /// <summary>Links the step that runs after this one and returns it, so a chain reads a.SetNext(b).SetNext(c).</summary>
        public BaseHandler SetNext(BaseHandler handler)
        {
            nextHandler = handler;
            return handler;
        }

        public virtual void Handle(object data)
        {
            nextHandler?.Handle(data);
        }

        /// <summary>Stops the chain here: no later step runs.</summary>
        public void CancelChain()
        {
            nextHandler = null;
        }
    }
}

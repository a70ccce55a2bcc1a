/*
 * Abstract base that stores the shared AIBase data; the default Solve coroutine ends at once, so
 * subclasses override it.
 */
using System.Collections;

namespace AI
{
    public abstract class AiLogicSolverBase 
    {
        protected AIBase data;

        public AiLogicSolverBase(AIBase data)
        {
            this.data = data;
        }

        public virtual IEnumerator Solve()
        {
            yield break;
        }
    }
}

namespace Zenvarex.BehaviorTree
{
    public enum NodeStatus
    {
        Success,
        Failure
    }

    // A node of the behavior tree that acts on its controller and has no children
    public abstract class LeafNode<T>
    {
        protected readonly T controller;

        protected LeafNode(T controller)
        {
            this.controller = controller;
        }

        public abstract NodeStatus Evaluate();

        public abstract void Tick();
    }
}

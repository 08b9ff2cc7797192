namespace MVVM.Observer
{
    /// <summary>Receiver of the notices sent by CurrentClientChanged, CurrentTreeSelected and CurrentTestSelected.</summary>
    public interface IObserver<T>
    {
        /// <summary>
        /// The flag tells which notice fired, so one observer can serve several sources.
        /// </summary>
        void Update(T flag);
    }
}

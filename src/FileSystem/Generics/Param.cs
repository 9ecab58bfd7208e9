namespace Utils.FileSystem.Generics
{
    public partial class Param<T>
    {
        /// <summary>
        /// Orders by Value through T's IComparable.
        /// </summary>
        public override int CompareTo(Param obj)
        {
            return ((T)Value).CompareTo(obj.Value);
        }
    }
}

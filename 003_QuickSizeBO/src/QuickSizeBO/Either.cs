/*
 * Holds exactly one of two values, tagged by IsRight: CreateLeft stores Left and sets IsRight to
 * false, CreateRight stores Right and sets it to true, and the unused side keeps its type's
 * default.
 */
namespace QuickSizeBO
{
    public class Either<U, V>
    {
        public static Either<U, V> CreateLeft(U objet)
        {
            Either<U, V> returnObject = new Either<U, V>();
            returnObject.Left = objet;
            returnObject.IsRight = false;
            return returnObject;
        }

        public static Either<U, V> CreateRight(V objet)
        {
            Either<U, V> returnObject = new Either<U, V>();
            returnObject.Right = objet;
            returnObject.IsRight = true;
            return returnObject;
        }

        /// <summary>
        /// The setters are private, but the implicit public constructor still allows new
        /// Either&lt;U, V&gt;(), which reads as a Left holding default(U).
        /// </summary>
        public bool IsRight { get; private set; }

        public U Left { get; private set; }

        public V Right { get; private set; }
    }
}

/*
 * Gives PropertyModel instances equality by id: a reference to the same object or an equal id
 * means equal, and null never does.
 */
using System;

namespace QuickSizeBO
{
    public class GeneratorPropertyModel : PropertyModel, IEquatable<GeneratorPropertyModel>
    {
        public bool Equals(GeneratorPropertyModel other)
        {
            if (other == null) return false;
            if (object.ReferenceEquals(this, other)) return true;
            return this.id.Equals(other.id);
        }
    }
}

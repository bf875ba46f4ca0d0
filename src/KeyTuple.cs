/// <summary>
/// Immutable pair for use as a dictionary key: equality needs the same runtime type and both items
/// equal by Equals, and the hash mixes both item hashes, so equal pairs hash alike.
/// </summary>
public class KeyTuple<T1, T2> {
     public T1 Item1 { get; private set; }
     public T2 Item2 { get; private set; }

     public KeyTuple(T1 item1, T2 item2) {
         Item1 = item1;
         Item2 = item2;
     }

     public static bool operator ==(KeyTuple<T1, T2> kt1, KeyTuple<T1, T2> kt2) {
         if (ReferenceEquals(kt1, null)) {
             return ReferenceEquals(kt2, null);
         }

         return kt1.Equals(kt2);
     }

     public static bool operator !=(KeyTuple<T1, T2> kt1, KeyTuple<T1, T2> kt2) {
         return !(kt1 == kt2);
     }

     public override bool Equals(object obj) {
         if (obj == null || GetType() != obj.GetType())
             return false;

         var other = (KeyTuple<T1, T2>)obj;
         return Item1.Equals(other.Item1) & Item2.Equals(other.Item2);
     }

     public override int GetHashCode() {
         // Multiplication binds tighter than XOR: ((basis ^ h1) * prime ^ h2) * prime.
         return ((FNVConstants.OffsetBasis ^ Item1.GetHashCode()) * FNVConstants.Prime ^ Item2.GetHashCode()) * FNVConstants.Prime;
     }
}

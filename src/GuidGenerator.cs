/*
 * Returns a new GUID when given Guid.Empty, otherwise logs and returns the given one.
 */
using System;

public class GuidGenerator
{
    public static Guid GuidCreation( Guid GUID ) {

        if ( GUID == Guid.Empty ) {
            return Guid.NewGuid();
        }
        else {
            UnityEngine.Debug.Log( "GUID already set " + GUID );
            return GUID;
        }
    }
}

/*
 * Lets a holder stop a running download without knowing its concrete type.
 */
using UnityEngine;

public interface ICancler {

    void _CancleDownload();
}

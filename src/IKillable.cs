/*
 * Declares a single Kill operation for implementing types to provide.
 */
using UnityEngine;

public interface IKillable {
    public void Kill();
}

/*
 * Bool asset whose RuntimeValue resets to InitialValue on each deserialization; because it is
 * NonSerialized, changes made at runtime are not saved into the asset.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "BoolVariable", menuName = "ScrObj/Variables/BoolVariable")]
public class BoolVariable : ScriptableObject, ISerializationCallbackReceiver
{
    public bool InitialValue;

    [NonSerialized]
    public bool RuntimeValue;

    public void OnAfterDeserialize()
    {
        RuntimeValue = InitialValue;
    }

    public void OnBeforeSerialize() { }
}

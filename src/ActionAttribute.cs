/*
 * Property attribute holding a delegate signature: a null return type becomes void, and null
 * parameter types become an empty array.
 */
using UnityEngine;
using System;


public class ActionAttribute : PropertyAttribute {
    public Type returnType;
    public Type[] paramTypes;
    public Delegate method;

    public ActionAttribute(Type returnType = null, params Type[] paramTypes) {
        this.returnType = returnType ?? typeof(void);

        this.paramTypes = paramTypes ?? new Type[0];
    }
}

/*
 * Base for input sources: Initialize stores the manager and the callback that subclasses invoke
 * with each InputInfo they produce.
 */
using UnityEngine;

public class InputCore : MonoBehaviour {

    public delegate void OnInputDeligate(InputManagerBase.InputInfo info);

    protected InputManagerBase inputManager;
    protected OnInputDeligate OnInput;

	void Start () {
		
	}
	
	void Update () {
		
	}

    public virtual void Initialize(InputManagerBase inputManagerBase, OnInputDeligate onInputDeligate)
    {
        inputManager = inputManagerBase;
        OnInput = onInputDeligate;
    }
}

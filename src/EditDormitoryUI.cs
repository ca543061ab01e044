/*
 * A toggleable panel whose only behaviour is to log a debug message when it starts.
 */
using System;
using UnityEngine;

public class EditDormitoryUI : ToggleablePanel
{ 
	public String id = "EditDormitory";

    void Start()
    {
        Debug.Log("Delete and rework this wtf");
    }

}

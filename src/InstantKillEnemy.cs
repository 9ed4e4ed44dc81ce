/*
 * Key-driven test tool: pressing X, C or V deals 1000 damage of type Normal, Fire or BigExplotion
 * to each Health in hpScript, with this object passed as the damage owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstantKillEnemy : MonoBehaviour
{

    public List<Health> hpScript;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(Input.GetKeyDown(KeyCode.X))
        {
            foreach(Health x in hpScript)
            {
                x.ReceiveDamage("Normal", 1000, gameObject);
            }
        }

        if(Input.GetKeyDown(KeyCode.C))
        {
            foreach (Health x in hpScript)
            {
                x.ReceiveDamage("Fire", 1000, gameObject);
            }
        }

        if(Input.GetKeyDown(KeyCode.V))
        {
            foreach (Health x in hpScript)
            {
                x.ReceiveDamage("BigExplotion", 1000, gameObject);
            }
        }
	}
}

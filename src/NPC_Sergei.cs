/*
 * Advances Mission_1 when a collider tagged Player enters this trigger. The first touch gives the
 * talk step and sets Npc_Sergei_one. Later touches give the traitor task only once Shop_exit is
 * set.
 */
using UnityEngine;

public class NPC_Sergei : MonoBehaviour {
    Animation anim;
   
    int count;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


 void OnTriggerEnter(Collider other)
 {
        if(other.tag == "Player")
        {
            
                
            if (!FindObjectOfType<Mission_1>().Npc_Sergei_one)
            {
                
                FindObjectOfType<Mission_1>().Npc_Sergei_talk_one();
                FindObjectOfType<Mission_1>().Npc_Sergei_one = true;
            }
                
                
             else
                {
                    // Until the shop has been left, repeat touches do nothing.
                    if(FindObjectOfType<Mission_1>().Shop_exit)
                    {
                         FindObjectOfType<Mission_1>().Treitor_tutor();

                    }
                    
                    

                }
        }
        
       
         

 }
    
}

/*
 * Machine-gun bullet lifetime and impacts. Update destroys this object when left_time runs out. On
 * ground contact it leaves smoke at ground level; on an enemy tank it adds a spark and smoke and
 * takes a flat 9 hp. Both hit cases destroy the object held in the zidan field.
 */
using System;
using UnityEngine;

[System.Serializable]
public class zidan_con : MonoBehaviour
{

    public float left_time ;
    public GameObject zidan_smork ;

    public GameObject zidan ;

    public GameObject zidan_spark ;

    public virtual void Start()
    {

    }

    public virtual void Update()
    {
        // left_time is never set in this class, so its start comes from serialized data; at 0 the
        // object is removed on its first frame.
        if (left_time <= 0) {
            Destroy(gameObject);
        }
        else {
            left_time -= Time.deltaTime ;
        }
    }
     
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ground")) {
            var zidan_smork_temp = Instantiate(zidan_smork,transform.position,zidan_smork.transform.rotation) as GameObject ;
            var zidan_smork_pos = zidan_smork_temp.transform.position ;
            // Smoke is dropped to y 0 so it sits on the ground whatever height the hit was at.
            zidan_smork_pos.y = 0 ;
            zidan_smork_temp.transform.position = zidan_smork_pos ;
            zidan_smork_temp.SetActiveRecursively(true);
            UnityEngine.Object.Destroy(zidan);
        }

        if (other.CompareTag("ai_tank")) {
            var zidan_spark_temp = Instantiate(zidan_spark,transform.position,zidan_spark.transform.rotation) as GameObject ;

            zidan_spark_temp.SetActiveRecursively(true);
            var zidan_smork_temp = Instantiate(zidan_smork,transform.position,zidan_smork.transform.rotation) as GameObject ;
            var zidan_smork_hit_pos = zidan_smork_temp.transform.position ;
            zidan_smork_hit_pos.y = 0 ;
            zidan_smork_temp.transform.position = zidan_smork_hit_pos ;
            zidan_smork_temp.SetActiveRecursively(true);   

            var temp_ai_hp = other.GetComponent("ai_hp") as ai_hp ;
            // Each enemy hit costs a flat 9 hp.
            temp_ai_hp.tank_hp_last -= 9;
            UnityEngine.Object.Destroy(zidan);

        }
    }

    public virtual void Main()
    {
    }
}

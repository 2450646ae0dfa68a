/*
 * Each physics step casts a ray along this object's forward axis and keeps the nearest hit in
 * hitObj when it is tagged "obj", clearing hitObj when the nearest hit is not tagged "obj".
 */
using UnityEngine;using System.Collections;
public class cameraRay : MonoBehaviour {
GameObject hitObj;
	void Start () {	}
	void FixedUpdate () {
RaycastHit hit;
	// A ray that hits nothing leaves hitObj unchanged.
	if (Physics.Raycast (new Ray(transform.position, transform.forward), out hit)) {
		if (hit.transform.tag == "obj") {
		if (hitObj != hit.transform.gameObject) {
		Texture bk;
		if (hitObj) {
				// Each texture read here is written straight back to the same material.
				Texture aux = hitObj.GetComponent<MeshRenderer>().material.mainTexture;
                  hitObj.GetComponent<MeshRenderer>().material.mainTexture = aux;
		}	
        hitObj = hit.transform.gameObject;
        bk = hitObj.GetComponent<MeshRenderer>().material.mainTexture;
         hitObj.GetComponent<MeshRenderer>().material.mainTexture = bk;
        }		
        } else {
           if (hitObj) {
         	 Texture aux = hitObj.GetComponent<MeshRenderer>().material.mainTexture;
                  hitObj.GetComponent<MeshRenderer>().material.mainTexture = aux;
               hitObj = null;
		}	
	}
        }
      }
	}

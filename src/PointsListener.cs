/*
 * A Unity component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;


public class PointsListener : MonoBehaviour
{
   void Start()
   {
   }
  
   void Update()
   {

   }

}

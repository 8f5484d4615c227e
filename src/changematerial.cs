/*
 * At start, sets the body material's main texture to bodytextures[StoreManager.truckcolor], which
 * must be a valid index. Every renderer using that material changes with it.
 */
using UnityEngine;

public class changematerial : MonoBehaviour
{
    public Material bodymaterial;
    public Texture[] bodytextures;
    // Use this for initialization
    void Start()
    {     
            bodymaterial.mainTexture = bodytextures[StoreManager.truckcolor];
           
    }
    void Update()
    {
        
    }
}

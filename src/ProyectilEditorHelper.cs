/*
 * Edit-mode companion required alongside Proyectil; its Awake and Update do nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Proyectil))]
public class ProyectilEditorHelper : MonoBehaviour
{

    [SerializeField]
    Proyectil proy;

    void Awake()
    {

    }

    void Update()
    {
    }
}

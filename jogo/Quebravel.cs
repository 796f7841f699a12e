/*
 * At scene start, finds every object under eleven fixed tags and makes each one a dynamic physics
 * prop. Each gets a Rigidbody with the mass set for its tag, is put to sleep, has its mesh
 * collider made convex and shares one physic material. The same five steps repeat once per tag,
 * and only the mass field changes. Nothing runs after Start, so props placed or tagged later stay
 * static.
 */
using System;

using UnityEngine;

/// <summary>
/// Turns every prop carrying one of the tags below into a physics body when the scene starts, so
/// the car can knock it over.
/// </summary>
[Serializable]
public class Quebravel : MonoBehaviour
{
    /// <summary>
    /// Assigned as sharedMaterial, so every converted collider points at this one asset, and
    /// editing it at runtime changes how all props bounce and slide.
    /// </summary>
    public PhysicMaterial physicMaterial;

    /// <summary>
    /// Each mass is read only once, in Start, so changing one of these fields during play has no
    /// effect on props already converted. Inspector values override these defaults.
    /// </summary>
    public float massaDaGrade=1;
    public float massaDaCaixa=3;
    public float massaDoCone=2;
    public float massaDoCavalete=3;
    public float massaDoOutdoor=1;
    public float massaDaPlacaDirecao=1;
    public float massaDaPlacaOutra=1;
    public float massaDaPlacaRua=1;
    public float massaDoSemaforo=5;
    public float massaDaPedra=15;
    public float massaDoPosteLuz=5;

    /*Knockoverable Objects' base masses :
    Grade - 1
    Caixa - 3
    Cone - 2
    Cavalete - 3
    Outdoor - 1
    PlacaDirecao - 1
    PlacaOutra - 1
    PlacaRua - 1
    Semaforo - 5
    Pedra - 15
    PosteLuz - 5
    */
    public void Start()
    {

        // FindGameObjectsWithTag returns only active objects and gives an empty array when none
        // match, which makes the loop do nothing. Unity throws if the tag is not defined in the
        // project's tag list, so every tag named here must exist.
        GameObject[] arr = GameObject.FindGameObjectsWithTag("Grade");
        foreach (GameObject gameObject in arr)
        {
            // The string form of AddComponent adds the body, and the rigidbody shortcut on the
            // next lines reads that same new component.
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDaGrade;
            // Sleep keeps the prop still until a contact wakes it. The next line casts the
            // collider to MeshCollider, so each tagged object needs that exact collider type or
            // the cast throws. Convex is set because Unity does not simulate a non-convex mesh
            // collider on a non-kinematic Rigidbody.
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        // Same sequence as the block above. To add a new kind of prop, copy a block with its own
        // tag and its own mass field.
        arr = GameObject.FindGameObjectsWithTag("Caixa");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDaCaixa;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        arr = GameObject.FindGameObjectsWithTag("Cone");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDoCone;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        arr = GameObject.FindGameObjectsWithTag("Cavalete");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDoCavalete;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        arr = GameObject.FindGameObjectsWithTag("Outdoor");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDoOutdoor;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        arr = GameObject.FindGameObjectsWithTag("PlacaDirecao");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDaPlacaDirecao;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        arr = GameObject.FindGameObjectsWithTag("PlacaOutra");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDaPlacaOutra;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        arr = GameObject.FindGameObjectsWithTag("PlacaRua");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDaPlacaRua;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        arr = GameObject.FindGameObjectsWithTag("Semaforo");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDoSemaforo;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        // Stones are the heaviest props. At 15 against 1 for a Grade, the same impact impulse
        // changes a stone's velocity fifteen times less.
        arr = GameObject.FindGameObjectsWithTag("Pedra");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDaPedra;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }
        arr = GameObject.FindGameObjectsWithTag("PosteLuz");
        foreach (GameObject gameObject in arr)
        {
            gameObject.AddComponent("Rigidbody");
            gameObject.rigidbody.mass = this.massaDoPosteLuz;
            gameObject.rigidbody.Sleep();
            ((MeshCollider)gameObject.collider).convex = true;
            gameObject.collider.sharedMaterial = this.physicMaterial;
        }

    }
    public void Main()
    {
    }
}

using UnityEngine;

public class Character : BasicCharacterController2D
{
    // Start is called before the first frame update
    void Start()
    {
        // Unity calls these hiding methods instead of the base ones, so each forwards to the base.
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        Movimiento();
        SaltoInicial();
    }

    void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
    }
}

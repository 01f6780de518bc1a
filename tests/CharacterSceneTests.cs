using UnityEngine;
using Xunit;

// el personaje de plataformas, por la escena Character del programa de inicio
public class CharacterSceneTests
{
    public CharacterSceneTests() => Juego.Iniciar("Character");

    static Transform Personaje => GameObject.Find("Character").transform;

    [Fact]
    public void ArrowsWalkBothWaysFacingTheWayItMoves()
    {
        Juego.Comando("RightArrow 1");
        Assert.Equal(-1f, Personaje.position.x, 0.1f);
        Assert.Equal(1f, Personaje.localScale.x);
        Juego.Comando("LeftArrow 0.5");
        Assert.Equal(-3.5f, Personaje.position.x, 0.1f);
        Assert.Equal(-1f, Personaje.localScale.x);
    }

    [Fact]
    public void SpaceJumpsOnceUntilItLands()
    {
        Juego.Comando("Space 0.3");
        Assert.True(Personaje.position.y > 2);
        Juego.Comando("wait 0.3");
        Juego.Comando("Space");
        Assert.True(Personaje.GetComponent<Rigidbody2D>().velocity.y < 0);
        Juego.Comando("wait 1");
        Juego.Comando("Space 0.3");
        Assert.True(Personaje.position.y > 2);
    }
}

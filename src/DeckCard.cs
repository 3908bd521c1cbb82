/*
 * A CardObject subclass that adds no behavior of its own.
 */
using UnityEngine;

public class DeckCard : CardObject
{
    
}

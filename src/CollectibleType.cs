/*
 * Item kinds in blocks of ten, each block starting at a multiple of ten; Basket and the sprite
 * lookup compare values exactly.
 */
using UnityEngine;

public enum CollectibleType
{
    FruttaSecca = 0,
    Noce = 1,
    Castagna = 2,
    Arachide = 3,
    FruttaFresca = 10,
    Mela = 11,
    Pera = 12,
    Albicocca = 13,
    Bacche = 20,
    Fragola = 21,
    Ciliegia = 22,
    Mora = 23,
    OggettiSmarriti = 30,
    Cuffie = 31,
    Chiavi = 32,
    Monete = 33,
    FruttoDorato = 40,
    CastagnaDorata = 41,
    MelaDorata = 42,
    FragolaDorata = 43,
    MauroDorato = 44

}

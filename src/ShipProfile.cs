/*
 * Holds one ship type's configuration as private fields with defaults, each exposed through a
 * read-write property with a Val suffix. ShipNetwork reads shipTypeVal to choose mount offsets and
 * the collider, and copies hitPointsVal and cageLimitVal into FireControl. ToString appends id,
 * type, thrust and mass after the base type name.
 */
using System;
using UnityEngine;

class ShipProfile{

    /// <summary>
    /// Defaults apply to any value no setter overwrites.
    /// </summary>
    private int id = 1;
    private string name = String.Empty;
    private string shipType = String.Empty;    
    private int thrust = 1200;
    private int rotationSpeed = 250;
    private float mass = 1f;
    private float drag = 0.5f;
    private int rank = 1;
    private int cageLimit = 5;
    private int hitPoints = 3;
    /// <summary>
    /// Price has no initializer, so it is 0 until set.
    /// </summary>
    private int price;

    public int idVal{
        get { return id; }
        set { id = value; }
    }
    public string nameVal{
        get { return name; }
        set { name = value; }
    }
    public string shipTypeVal{
        get { return shipType; }
        set { shipType = value; }
    }
    public int thrustVal{
        get { return thrust; }
        set { thrust = value; }
    }
    public int rotationSpeedVal{
        get { return rotationSpeed; }
        set { rotationSpeed = value; }
    }
    public float massVal{
        get { return mass; }
        set { mass = value; }
    }
    public float dragVal{
        get { return drag; }
        set { drag = value; }
    }
    public int rankVal{
        get { return rank; }
        set { rank = value; }
    }
    public int cageLimitVal{
        get { return cageLimit; }
        set { cageLimit = value; }
    }
    public int hitPointsVal{
        get { return hitPoints; }
        set { hitPoints = value; }
    }
    public int priceVal{
        get { return price; }
        set { price = value; }
    }

    /// <summary>
    /// Each detail goes on its own line; name, rotation speed, drag, rank, cage, hit points and
    /// price are left out.
    /// </summary>
    public override string ToString(){
        string details = String.Empty;
        details = details + "\nid : " + id;
        details = details + "\ntype : " + shipType;
        details = details + "\nthrust : " + thrust;
        details = details + "\nmass : " + mass;
        return base.ToString() + details;
    }
}

/*
 * Holds a DataParser that is created when the mapping is constructed.
 */
using UnityEngine;

public class CommonDataMapping
{
    private DataParser parser;

    public CommonDataMapping() 
    {
        parser = new DataParser();
    }
}

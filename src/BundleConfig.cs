/*
 * Describes one bundle: its name, md5, size, path lists and dependency name arrays. The
 * constructor creates empty path lists, while the dependency arrays stay null until assigned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class BundleConfig
{
    public string name;
    public string md5;
    public int size;
    public List<string> paths;
    public List<string> scenePaths;
    public string[] allDeps;
    public string[] directDeps;
    public BundleConfig()
    {
        paths = new List<string>();
        scenePaths = new List<string>();
    }

    public void AddPath(string name)
    {
        paths.Add(name);
    }

    public void AddScenePath(string name)
    {
        scenePaths.Add(name);
    }

    /// <summary>
    /// Turns a throwing Assert.Be check into false. It requires a non-empty name and md5 and a
    /// positive size, and does not check paths or dependencies.
    /// </summary>
    public bool isValid()
    {
        try
        {
            Assert.Be(name != null && !name.Equals(string.Empty), "name can't be empty");
            Assert.Be(md5 != null && !md5.Equals(string.Empty), "md5 can't be empty");
            Assert.Be(size > 0, "size can't be zero");
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}

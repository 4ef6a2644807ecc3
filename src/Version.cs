/*
 * Exposes the version and build number as writable static strings.
 */
using System;
using UnityEngine;

public static class Version
{
    public static string strVersionNumber = "1.0.7";
    public static string strBuildNumber = "18090206";
}

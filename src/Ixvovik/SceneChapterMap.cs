/*
 * One row mapping a scene name to a chapter name, filled from a column dictionary. Copy shares the
 * immutable strings.
 */
using System;
using System.Collections.Generic;
using Ixvovik;
using UnityEngine;

namespace Ixvovik
{
    public class SceneChapterMap : SqlDataBase
    {
        public string sceneName;
        public string chapterName;

        public static SceneChapterMap Copy(SceneChapterMap other)
        {
            return new SceneChapterMap()
            {
                sceneName = other.sceneName,
                chapterName = other.chapterName
            };
        }

        #region SqlDataBase

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            // Convert.ToString turns a null value into an empty string and does not throw.
            sceneName = Convert.ToString(data["sceneName"]);
            chapterName = Convert.ToString(data["chapterName"]);
            return this;
        }

        #endregion
    }
}

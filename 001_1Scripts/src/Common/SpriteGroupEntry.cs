/*
 * Describes one named sprite group within a collection, holding either a single sprite or a
 * name-sorted list of sprites, plus a texture content hash and free-form config text. Both
 * constructors fill Sprites and Hash, so later lookups by name always have a list to search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HeroEditor.Common
{
    [Serializable]
    public class SpriteGroupEntry
    {
        public string Name;
        public string Collection;
        public Sprite Sprite;
        public List<Sprite> Sprites;
        public bool Multiple;
        public string Hash;
        public string Config;
        public string Meta;

        /// <summary>
        /// Splits Config into lines, then splits each line on '='. The first part becomes the key
        /// and the second the value, so "size=2" gives size → 2. A line without '=' throws an index
        /// error, and a repeated key throws on insert.
        /// </summary>
        public Dictionary<string, string> ConfigToDictionary => Config.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Select(x => x.Split('=')).ToDictionary(x => x[0], x => x[1]);

        /// <summary>
        /// Rejects a null sprite, wraps it as a one-item list and marks the entry as not multiple.
        /// </summary>
        public SpriteGroupEntry(string name, string collection, Sprite sprite)
        {
            if (sprite == null)
            {
                throw new Exception($"Sprite not found in {collection}:{name}.");
            }

            Name = name;
            Collection = collection;
            Sprite = sprite;
            Sprites = new List<Sprite> { sprite };
            Multiple = false;
            Hash = sprite.texture.imageContentsHash.ToString();
        }

        /// <summary>
        /// Validates only the list. The separate sprite is still read for Hash, so passing null
        /// there throws when Hash is set. Sorting by name gives a stable order.
        /// </summary>
        public SpriteGroupEntry(string name, string collection, Sprite sprite, List<Sprite> sprites)
        {
            if (sprites == null || sprites.Count == 0)
            {
                throw new Exception($"Sprites not found in {collection}:{name}");
            }

            Name = name;
            Collection = collection;
            Sprite = sprite;
            Sprites = sprites.OrderBy(x => x.name).ToList();
            Multiple = true;
            Hash = sprite.texture.imageContentsHash.ToString();
        }

        /// <summary>
        /// Single throws if no sprite has this name or if more than one does.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            return Sprites.Single(b => b.name == name);
        }
    }
}

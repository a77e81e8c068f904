/*
 * Holds one raw record as plain data: a sector number, several identifier strings, two string
 * arrays named rss and ium, and two boolean flags. The constructor gives every reference field a
 * non-null start value, and each property reads or writes its backing field directly. Callers fill
 * the instance through the setters and read it back through the getters; nothing here checks,
 * copies or links the values.
 */
using SharedCommon;
using System;
using System.Runtime.CompilerServices;

namespace SharedRss.Messages {
  /// <summary>
  /// The shown members are simple get/set pairs over private fields, with no validation, events or
  /// change tracking.
  /// </summary>
  public class RssRaw : IFichPmsi {
    private int secteur;
    private string anneeCampagne;
    private string id;
    private string uidTraitement;
    private string uidDossier;
    private string uidRecord;
    /// <summary>
    /// Created with 18 slots whose elements stay null until a caller fills them.
    /// </summary>
    private string[] rss;
    private string[] ium;
    private bool topMaisnais;
    private bool topTransposeSU;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RssRaw() {
      this.topTransposeSU = false;
      this.topMaisnais = false;
      // Math.Min(0x12, 10) evaluates to 10, so ium starts with 10 slots against the 18 of rss; the
      // two lengths differ from the outset.
      this.ium = new string[Math.Min(0x12, 10)];
      this.rss = new string[0x12];
      // Strings start empty rather than null, so a fresh instance can be read without null checks;
      // secteur is not set here and keeps the int default 0.
      this.uidRecord = string.Empty;
      this.uidDossier = string.Empty;
      this.uidTraitement = string.Empty;
      this.id = string.Empty;
      this.anneeCampagne = string.Empty;
    }

    public int Secteur {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return
this.secteur; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.secteur = value;
      }
    }

    public string AnneeCampagne {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.anneeCampagne; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.anneeCampagne = value;
      }
    }

    public string Id {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.id; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.id = value;
      }
    }

    public string UidTraitement {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.uidTraitement; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.uidTraitement = value;
      }
    }

    public string UidDossier {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.uidDossier; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.uidDossier = value;
      }
    }

    public string UidRecord {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.uidRecord; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.uidRecord = value;
      }
    }

    /// <summary>
    /// The getter hands back the stored array itself, so writing to an element of the returned
    /// array changes this object; the setter replaces the array outright, and it may then have any
    /// length or be null.
    /// </summary>
    public string[] Rss {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.rss; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.rss = value;
      }
    }

    /// <summary>
    /// Ium and Rss need not be the same length; code reading both should check each
    /// length.
    /// </summary>
    public string[] Ium {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.ium; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.ium = value;
      }
    }

    /// <summary>
    /// Both flags start false in the constructor and change only through their setters.
    /// </summary>
    public bool TopMaisnais {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.topMaisnais; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.topMaisnais = value;
      }
    }

    public bool TopTransposeSU {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.topTransposeSU; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        this.topTransposeSU = value;
      }
    }
  }
}

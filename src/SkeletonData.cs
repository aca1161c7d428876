// SKELETON (to be replaced by the game's own files): names only.
using UnityEngine;
public class Effect { }
public class Result { }
public class Quest { }
public class eventAction { }
public class gridRow { }

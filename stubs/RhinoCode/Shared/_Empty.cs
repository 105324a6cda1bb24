// placeholder so the project compiles before the first stand-in type lands

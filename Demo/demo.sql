CREATE TABLE IF NOT EXISTS demo (id INTEGER PRIMARY KEY, name TEXT, price REAL);
INSERT OR IGNORE INTO demo VALUES (1, 'Apple', 0.5), (2, 'Bread', 2.25), (3, 'Cheese', 4.75);
